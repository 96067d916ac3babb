// Stand-in for the SmartFoxServer 2X client (Sfs2X, Sfs2X.Core, Sfs2X.Requests) and for the game's server.
// The client connects to no network: Connect records the address and raises CONNECTION, Send hands an
// extension request to the stand-in server's Inbox, and ProcessEvents delivers the queued events to the
// listeners on the caller's thread, as the real client does on Unity's main thread. The game's server is not
// rebuilt: GameServer is its inbox plus Respond, which queues an EXTENSION_RESPONSE (cmd + params) for the client.
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

namespace Sfs2X
{
	public sealed class SmartFox
	{
		private readonly Dictionary<string, EventListenerDelegate> listeners = new Dictionary<string, EventListenerDelegate>();

		public string CurrentIp { get; private set; }
		public int CurrentPort { get; private set; }

		public void AddEventListener(string eventType, EventListenerDelegate listener)
		{
			EventListenerDelegate existing;
			this.listeners.TryGetValue(eventType, out existing);
			this.listeners[eventType] = existing + listener;
		}

		public void Connect(string host, int port)
		{
			this.CurrentIp = host;
			this.CurrentPort = port;
			Hashtable parameters = new Hashtable();
			parameters["success"] = true;
			GameServer.Outbox.Enqueue(new SFSEvent(SFSEvent.CONNECTION, parameters));
		}

		public void Send(ExtensionRequest request)
		{
			GameServer.Inbox.Add(request);
		}

		public void ProcessEvents()
		{
			while (GameServer.Outbox.Count > 0)
			{
				BaseEvent evt = GameServer.Outbox.Dequeue();
				EventListenerDelegate listener;
				if (this.listeners.TryGetValue(evt.Type, out listener))
				{
					listener(evt);
				}
			}
		}
	}

	/// <summary>The game server's stand-in (not SmartFox API): what the client sent, and the answers it gets.</summary>
	public static class GameServer
	{
		public static readonly List<ExtensionRequest> Inbox = new List<ExtensionRequest>();
		internal static readonly Queue<BaseEvent> Outbox = new Queue<BaseEvent>();

		public static void Respond(string cmd, SFSObject parameters)
		{
			Hashtable eventParams = new Hashtable();
			eventParams["cmd"] = cmd;
			eventParams["params"] = parameters;
			Outbox.Enqueue(new SFSEvent(SFSEvent.EXTENSION_RESPONSE, eventParams));
		}

		public static void Reset()
		{
			Inbox.Clear();
			Outbox.Clear();
		}
	}
}

namespace Sfs2X.Core
{
	public delegate void EventListenerDelegate(BaseEvent evt);

	public class BaseEvent
	{
		public BaseEvent(string type, IDictionary parameters)
		{
			this.Type = type;
			this.Params = parameters;
		}

		public string Type { get; private set; }
		public IDictionary Params { get; private set; }
	}

	public sealed class SFSEvent : BaseEvent
	{
		public const string CONNECTION = "connection";
		public const string EXTENSION_RESPONSE = "extensionResponse";

		public SFSEvent(string type, IDictionary parameters) : base(type, parameters)
		{
		}
	}
}

namespace Sfs2X.Requests
{
	public sealed class ExtensionRequest
	{
		public ExtensionRequest(string extCmd, SFSObject parameters)
		{
			this.Command = extCmd;
			this.Parameters = parameters;
		}

		public string Command { get; private set; }
		public SFSObject Parameters { get; private set; }
	}
}
