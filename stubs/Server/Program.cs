// Stand-in for the game's server (entry point): `dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080 [--seed path]`.
using Server;

ServerHost.Build(args).Run();
