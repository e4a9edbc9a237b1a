/*
 * Holds plain data records: each ConnectionServer pairs an HttpConnection with a float time and an
 * event name, and ConnectionServerInitialData gathers a list of these together with one Coroutine
 * reference.
 */
using UnityEngine;
using Communication;

public class ConnectionServer
{
	public HttpConnection connection;
	public float time;
	public string eventName;

	public ConnectionServer(HttpConnection theConnection, float theTime, string theEventName)
	{
		connection = theConnection;
		time = theTime;
		eventName = theEventName;
	}
}

public class ConnectionServerInitialData
{
	public System.Collections.Generic.List<ConnectionServer> 	connectionServerList;	//List of connectionServer
	public Coroutine											coroutine;				//coroutine

	public ConnectionServerInitialData()
	{
		connectionServerList = new System.Collections.Generic.List<ConnectionServer>();
	}
}
