// Stand-in for the DSS runtime, its CCR ports and the DSS node that starts the service; not the real host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Microsoft.Ccr.Core;
using Microsoft.Dss.Core.Attributes;
using Microsoft.Dss.Core.DsspHttp;
using Microsoft.Dss.ServiceModel.Dssp;
using Microsoft.Dss.ServiceModel.DsspServiceBase;

namespace Microsoft.Ccr.Core
{
	public class PortSet
	{
		internal object Service;
		readonly Queue<object> kept = new Queue<object>();

		/// <summary>
		/// A started service's handler that takes the item's type gets it, one at a time; else it is kept.
		/// </summary>
		public void Post(object item)
		{
			// Dispatches synchronously inside Post, under a lock on the service, and ignores the
			// handler's ServiceHandlerBehavior. The real CCR hands posted items to handlers
			// asynchronously through its arbiters and may run Concurrent handlers in parallel.
			var handler = Service?.GetType().GetMethods().FirstOrDefault(m => m.IsDefined(typeof(ServiceHandlerAttribute)) && m.GetParameters()[0].ParameterType == item.GetType());
			if (handler == null)
				lock (kept) kept.Enqueue(item);
			else
				lock (Service) handler.Invoke(Service, new[] { item });
		}

		public object Test()
		{
			lock (kept) return kept.Count == 0 ? null : kept.Dequeue();
		}
	}
}

namespace Microsoft.Dss.Core.Attributes
{
	public enum ServiceHandlerBehavior { Concurrent, Exclusive }
	public class ContractAttribute : Attribute { public ContractAttribute(string contract) { } }
	public class DssServiceDescriptionAttribute : Attribute { public DssServiceDescriptionAttribute(string url) { } }
	public class InitialStatePartnerAttribute : Attribute { public bool Optional; public string ServiceUri; }
	public class ServiceStateAttribute : Attribute { }
	public class ServicePortAttribute : Attribute { public bool AllowMultipleInstances; public ServicePortAttribute(string path) { } }
	public class ServiceHandlerAttribute : Attribute { public ServiceHandlerAttribute(ServiceHandlerBehavior behavior) { } }
}

namespace Microsoft.Dss.ServiceModel.Dssp
{
	public class DsspServiceCreationPort { }
	public class DefaultSubmitResponseType { }

	public class DsspOperation<TBody> where TBody : new()
	{
		public TBody Body = new TBody();
		public PortSet ResponsePort = new PortSet();
	}
}

namespace Microsoft.Dss.Core.DsspHttp
{
	public class HttpGet : DsspOperation<object> { }

	public class HttpResponseType
	{
		public object State;
		public HttpResponseType(object state) { State = state; }
	}
}

namespace W3C.Soap
{
	public class Fault { public string Reason; }
}

namespace Microsoft.Dss.ServiceModel.DsspServiceBase
{
	public class DsspServiceBase
	{
		protected DsspServiceBase(DsspServiceCreationPort creationPort)
		{
			foreach (var field in GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
			{
				var partner = field.GetCustomAttribute<InitialStatePartnerAttribute>();
				if (File.Exists(partner?.ServiceUri))
					using (var file = File.OpenRead(partner.ServiceUri))
						field.SetValue(this, new XmlSerializer(field.FieldType).Deserialize(file));
			}
		}

		PortSet port;

		protected virtual void Start()
		{
			port = (PortSet)GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Single(f => f.IsDefined(typeof(ServicePortAttribute))).GetValue(this);
			port.Service = this;
		}

		public static PortSet Create(Type service)
		{
			var created = (DsspServiceBase)Activator.CreateInstance(service, new DsspServiceCreationPort());
			created.Start();
			return created.port;
		}
	}
}

namespace Microsoft.Dss.Hosting
{
	/// <summary>
	/// The node: one operation a line, its name, then its body as XML; each reply printed as XML.
	/// </summary>
	static class DssNode
	{
		static void Main()
		{
			var port = DsspServiceBase.Create(typeof(Robotics.Oak_MagRService));
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				var words = line.Trim().Split(new[] { ' ' }, 2);
				var type = Type.GetType("Robotics." + words[0]) ?? Type.GetType("Microsoft.Dss.Core.DsspHttp." + words[0]);
				var responses = type?.GetField("ResponsePort");
				if (responses == null)
				{
					Console.WriteLine(words[0] + ": no such operation");
					continue;
				}
				var operation = Activator.CreateInstance(type);
				if (words.Length > 1)
				{
					var body = type.GetField("Body");
					body.SetValue(operation, new XmlSerializer(body.FieldType).Deserialize(new StringReader(words[1])));
				}
				port.Post(operation);
				var reply = ((PortSet)responses.GetValue(operation)).Test();
				reply = (reply as HttpResponseType)?.State ?? reply;
				new XmlSerializer(reply.GetType()).Serialize(Console.Out, reply);
				Console.WriteLine();
			}
		}
	}
}
