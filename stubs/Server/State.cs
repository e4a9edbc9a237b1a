// Stand-in for the game's server (its data): everything is kept in memory, loaded fresh from the seed file per host;
// helpers here build the records the client handlers read (profile, question pages, achievements).
using System.Globalization;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Server;

public class Seed
{
	public int PageSize = 5, NewUserCoins, NewUserPoints, SpinCost, MaxSpinWithoutVideo, ServerVersion = 1;
	public int ReferralCoins, ShareCoins, ExpPerAnswer, ExpPerQuiz, NewQuestionReward;
	public int? RandomSeed;
	public List<string> Ads = new(), NewQuestionAnswers = new();
	public List<int> PulsaTiers = new(), WheelNumbers = new();
	public List<TitleLevel> Levels = new();
	public List<Banner> Banners = new();
	public List<Redeemer> Redeemers = new();
	public List<Freebie> Freebies = new();
	public List<Achievement> Achievements = new();
	public List<Category> Categories = new();
	public List<Question> Questions = new();
	public List<User> Users = new();
}

public class TitleLevel { public int Level, Exp; public string Title; }
public class Banner { public int Index; public string Title, Body, Image, Url; }
public class Redeemer { public string Name, Username, Voucher; }
/// <summary>Type is one of ads, rate, facebook, instagram, twitter, youtube (the client's order of amounts).</summary>
public class Freebie { public string Id, Name, Type, Account; public int Amount; public bool Repeatable; }
/// <summary>Kind says what is counted: answer (polls answered), question (questions posted), quiz (quiz problems scored), referral.</summary>
public class Achievement { public string Id, Position, Title, Desc, Image, Kind; public int Amount, Exp, Point; }
public class Category { public int Id; public string Name, Desc; public bool Special; public List<List<Problem>> Levels = new(); }
public class Problem
{
	public string Id, Icon, Question, Answer, Details, AnswerImage, Hint1, Hint2;
	public bool Mc;
	public List<string> Choices = new();
	public int Max, Min, Pct;
}
public class Question
{
	public string Id, UserId, Username, Title, Desc, Date;
	public List<string> Answers = new();
	public int Min = 1, Max = 1, Reward, Voters;
	public List<int> Votes = new();
	public List<string[]> TextAnswers = new();
}
public class User
{
	public string Id, FbId, FullName = "", Email = "", Birthday = "", Gender = "", AvatarUrl = "", Phone = "", ReferralCode, ReferrerId = "";
	public int Points, Coins, Exp, Diamonds, NumSpin, TotalReferred, TotalReferredToRedeem, PageSize, IsEnglish;
	public Dictionary<string, List<int>> Answered = new();
	public HashSet<string> Liked = new(), Friends = new(), Freebies = new(), Quiz = new(), Special = new(), Shared = new(), Achieved = new();
	public List<string[]> History = new(), Popups = new();
}

public class State
{
	public Seed seed;
	public Random random;
	HashSet<string> tokens = new HashSet<string>();

	public State(string seedPath)
	{
		JsonSerializerOptions options = new JsonSerializerOptions
		{
			IncludeFields = true,
			PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower,
			ReadCommentHandling = JsonCommentHandling.Skip,
			AllowTrailingCommas = true,
		};
		seed = JsonSerializer.Deserialize<Seed>(File.ReadAllText(seedPath), options);
		random = seed.RandomSeed.HasValue ? new Random(seed.RandomSeed.Value) : new Random();
		foreach (Question q in seed.Questions)
		{
			while (q.Votes.Count < 10) { q.Votes.Add(0); }
		}
		foreach (User u in seed.Users)
		{
			if (u.PageSize <= 0) { u.PageSize = seed.PageSize; }
		}
	}

	public string NewToken()
	{
		string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
		tokens.Add(token);
		return token;
	}

	public bool IsToken(string token) => !string.IsNullOrEmpty(token) && tokens.Contains(token);

	public User UserById(string id) => string.IsNullOrEmpty(id) ? null : seed.Users.Find(x => x.Id == id);
	public User UserByFb(string fbId) => string.IsNullOrEmpty(fbId) ? null : seed.Users.Find(x => x.FbId == fbId);

	public string NextId(IEnumerable<string> ids) => (ids.Select(x => int.TryParse(x, out int n) ? n : 0).DefaultIfEmpty(0).Max() + 1).ToString();

	/// <summary>Six capital letters (the login keyboard types letters), unique among users.</summary>
	public string NewReferralCode()
	{
		string code;
		do { code = new string(Enumerable.Range(0, 6).Select(x => (char)('A' + random.Next(26))).ToArray()); }
		while (seed.Users.Exists(x => x.ReferralCode == code));
		return code;
	}

	/// <summary>The user's level is the highest one whose exp the user has; next is the exp of the following level.</summary>
	public (int level, string title, int next) LevelOf(int exp)
	{
		List<TitleLevel> levels = seed.Levels.OrderBy(x => x.Exp).ToList();
		if (levels.Count == 0) { return (1, string.Empty, 0); }
		int index = Math.Max(0, levels.FindLastIndex(x => exp >= x.Exp));
		return (levels[index].Level, levels[index].Title, index + 1 < levels.Count ? levels[index + 1].Exp : levels[index].Exp);
	}

	/// <summary>The 21 values UserManager.UpdateProfileFromServer reads; [3] userName is shown as the referral code.</summary>
	public JsonArray Profile(User u)
	{
		(int level, string title, int next) = LevelOf(u.Exp);
		User referrer = UserById(u.ReferrerId);
		return Flat(u.Id, u.FbId, u.FullName, u.ReferralCode, u.Email, u.Gender, u.AvatarUrl, u.Phone,
			u.Points, u.Coins, u.Exp, level, next, title, u.PageSize, u.NumSpin,
			referrer?.Id ?? string.Empty, referrer?.FullName ?? string.Empty, u.TotalReferred, u.TotalReferredToRedeem, u.IsEnglish);
	}

	/// <summary>
	/// One page for ContentManager.UpdateQuestionList: offsets are entry numbers (current = first entry of the page,
	/// next/prev = first entry of the neighbouring page or -1), as MenuQuestionPage and the page label use them.
	/// </summary>
	public void Page(JsonObject answer, List<Question> questions, User viewer, int offset)
	{
		int size = viewer != null && viewer.PageSize > 0 ? viewer.PageSize : Math.Max(1, seed.PageSize);
		int pages = Math.Max(1, (questions.Count + size - 1) / size);
		offset = Math.Clamp(offset, 0, (pages - 1) * size) / size * size;
		JsonArray list = new JsonArray();
		foreach (Question q in questions.Skip(offset).Take(size))
		{
			Add(list, q.Id, q.Title, q.Username, q.Voters, viewer != null && viewer.Answered.ContainsKey(q.Id) ? 1 : 0, q.Reward);
		}
		answer["question_list"] = list;
		answer["next"] = offset + size < questions.Count ? offset + size : -1;
		answer["prev"] = offset > 0 ? offset - size : -1;
		answer["current"] = offset;
		answer["total_pages"] = pages;
	}

	public int Progress(User u, Achievement a)
	{
		int count = a.Kind switch
		{
			"answer" => u.Answered.Count,
			"question" => seed.Questions.Count(x => x.UserId == u.Id),
			"quiz" => u.Quiz.Count + u.Special.Count,
			"referral" => u.TotalReferred,
			_ => 0,
		};
		return Math.Min(count, a.Amount);
	}

	/// <summary>Completed achievements pay out at once (coins and exp) and queue a popup for the next account data.</summary>
	public void CheckAchievements(User u)
	{
		foreach (Achievement a in seed.Achievements)
		{
			if (!u.Achieved.Contains(a.Id) && Progress(u, a) >= a.Amount)
			{
				u.Achieved.Add(a.Id);
				u.Coins += a.Point;
				u.Exp += a.Exp;
				u.Popups.Add([a.Title, "Selamat! Anda menyelesaikan \"" + a.Desc + "\" dan mendapatkan " + Display(a.Point) + " koin."]);
			}
		}
	}

	public JsonArray Achievements(User u)
	{
		JsonArray list = new JsonArray();
		foreach (Achievement a in seed.Achievements)
		{
			int progress = Progress(u, a);
			list.Add(new JsonObject
			{
				["fm_id"] = a.Id, ["fm_position"] = a.Position, ["title"] = a.Title, ["desc"] = a.Desc, ["image_url"] = a.Image,
				["amount_needed"] = Text(a.Amount), ["progress"] = Text(progress), ["exp"] = Text(a.Exp), ["point"] = Text(a.Point),
				["can_be_redeemed"] = progress >= a.Amount ? "true" : "false", ["has_been_redeemed"] = u.Achieved.Contains(a.Id) ? "true" : "false",
			});
		}
		return list;
	}

	/// <summary>Newest first, at most 10 rows (the score tab has a fixed number of rows).</summary>
	public JsonArray History(User u)
	{
		JsonArray list = new JsonArray();
		foreach (string[] row in Enumerable.Reverse(u.History).Take(10)) { Add(list, row); }
		return list;
	}

	public void AddHistory(User u, string action, string name, string phone, int amount)
	{
		u.History.Add([action, name, u.AvatarUrl, phone, Text(amount), DateTime.UtcNow.AddHours(7).ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture)]);
	}

	public static string Text(object value) => Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
	public static string Display(int value) => value.ToString("N0", CultureInfo.InvariantCulture);

	public static JsonArray Flat(params object[] values)
	{
		JsonArray list = new JsonArray();
		Add(list, values);
		return list;
	}

	public static void Add(JsonArray list, params object[] values)
	{
		foreach (object value in values) { list.Add(Text(value)); }
	}
}
