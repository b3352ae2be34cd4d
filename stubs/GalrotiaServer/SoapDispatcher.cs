// Stand-in for the Galrotia Mobile server: the SOAP 1.1 endpoint of one of its WCF services
// (BasicHttpBinding, document/literal/wrapped), answering the app's own client proxies.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Web.Services.Protocols;
using System.Xml;
using System.Xml.Serialization;

namespace GalrotiaMobileServer
{
	/// <summary>
	/// Serves one SOAP service. Every [SoapDocumentMethod] of the client proxy type is one operation:
	/// its SOAPAction leads to the handler's method of the same name, whose parameters mirror the
	/// proxy method's (same order, out parameters included). The wire shape is built from the proxy
	/// method itself (element names, namespaces, nillable and *Specified members), so requests and
	/// responses read and write exactly what the proxy's serializer writes and reads.
	/// A handler that throws SoapException answers that fault (faultstring = Message, faultcode = Code).
	/// </summary>
	public class SoapDispatcher
	{
		const string EnvelopeNamespace = "http://schemas.xmlsoap.org/soap/envelope/";
		const string AddressingNoneNamespace = "http://schemas.microsoft.com/ws/2005/05/addressing/none";

		/// <summary>
		/// The HTTP request being answered, for the handler's checks of its headers.
		/// </summary>
		[ThreadStatic]
		public static HttpListenerRequest CurrentRequest;

		class Operation
		{
			public MethodInfo Handler;
			public XmlSerializer Request;
			public XmlSerializer Response;
		}

		readonly object _handler;
		readonly object _lock;
		readonly Dictionary<string, Operation> _operations = new Dictionary<string, Operation>();

		/// <param name="proxyType">the app's SoapHttpClientProtocol class of this service</param>
		/// <param name="handler">object with the operations' methods; operations it lacks fault ActionNotSupported</param>
		/// <param name="lockObject">held while an operation runs, so operations run one at a time</param>
		public SoapDispatcher(Type proxyType, object handler, object lockObject)
		{
			_handler = handler;
			_lock = lockObject;
			var importer = new XmlReflectionImporter();
			importer.IncludeTypes(proxyType);
			var actions = new List<string>();
			var operations = new List<Operation>();
			var mappings = new List<XmlMapping>();
			foreach (var method in proxyType.GetMethods(BindingFlags.Public | BindingFlags.Instance))
			{
				var soapMethod = method.GetCustomAttribute<SoapDocumentMethodAttribute>();
				var handlerMethod = handler.GetType().GetMethod(method.Name, method.GetParameters().Select(p => p.ParameterType).ToArray());
				if (soapMethod == null || handlerMethod == null)
				{
					continue;
				}
				importer.IncludeTypes(method);
				var parameters = method.GetParameters();
				var inputs = parameters.Where(p => !p.IsOut).Select(p => Member(p.Name, p.ParameterType, p)).ToList();
				var outputs = parameters.Where(p => p.IsOut || p.ParameterType.IsByRef).Select(p => Member(p.Name, p.ParameterType, p)).ToList();
				if (method.ReturnType != typeof(void))
				{
					outputs.Insert(0, Member(method.Name + "Result", method.ReturnType, method.ReturnTypeCustomAttributes));
				}
				var request = importer.ImportMembersMapping(Name(soapMethod.RequestElementName, method.Name), soapMethod.RequestNamespace, inputs.ToArray(), true);
				var response = importer.ImportMembersMapping(Name(soapMethod.ResponseElementName, method.Name + "Response"), soapMethod.ResponseNamespace, outputs.ToArray(), true);
				// Keyed by operation: two operations with the same parameter types must not share a serializer.
				request.SetKey(method.Name + ":Request");
				response.SetKey(method.Name + ":Response");
				mappings.Add(request);
				mappings.Add(response);
				actions.Add(soapMethod.Action);
				operations.Add(new Operation { Handler = handlerMethod });
			}
			var serializers = XmlSerializer.FromMappings(mappings.ToArray());
			for (int i = 0; i < operations.Count; i++)
			{
				operations[i].Request = serializers[2 * i];
				operations[i].Response = serializers[2 * i + 1];
				_operations[actions[i]] = operations[i];
			}
		}

		static string Name(string given, string otherwise)
		{
			return string.IsNullOrEmpty(given) ? otherwise : given;
		}

		static XmlReflectionMember Member(string name, Type type, ICustomAttributeProvider attributes)
		{
			return new XmlReflectionMember
			{
				MemberName = name,
				MemberType = type.IsByRef ? type.GetElementType() : type,
				XmlAttributes = new XmlAttributes(attributes)
			};
		}

		/// <summary>
		/// Answers one POSTed SOAP request (any other verb gets a plain page, so the address can be
		/// tried from a browser or a connection test).
		/// </summary>
		public void Handle(HttpListenerContext context)
		{
			if (context.Request.HttpMethod != "POST")
			{
				Write(context, 200, "text/html; charset=utf-8", Encoding.UTF8.GetBytes("<html><body>Service</body></html>"));
				return;
			}
			var action = (context.Request.Headers["SOAPAction"] ?? "").Trim().Trim('"');
			Operation operation;
			if (!_operations.TryGetValue(action, out operation))
			{
				WriteFault(context, new XmlQualifiedName("ActionNotSupported", AddressingNoneNamespace),
					$"The message with Action '{action}' cannot be processed at the receiver, due to a ContractFilter mismatch at the EndpointDispatcher.");
				return;
			}
			try
			{
				object[] inputs;
				using (var reader = XmlReader.Create(context.Request.InputStream, new XmlReaderSettings { IgnoreWhitespace = true }))
				{
					reader.MoveToContent();
					reader.ReadStartElement("Envelope", EnvelopeNamespace);
					reader.MoveToContent();
					if (reader.IsStartElement("Header", EnvelopeNamespace))
					{
						reader.Skip();
						reader.MoveToContent();
					}
					reader.ReadStartElement("Body", EnvelopeNamespace);
					reader.MoveToContent();
					inputs = (object[])operation.Request.Deserialize(reader);
				}
				var parameters = operation.Handler.GetParameters();
				var arguments = new object[parameters.Length];
				for (int i = 0, input = 0; i < parameters.Length; i++)
				{
					if (!parameters[i].IsOut)
					{
						arguments[i] = inputs[input++];
					}
				}
				var body = new MemoryStream();
				// The answer is written while the lock is held: it refers to the store's own records.
				lock (_lock)
				{
					object result;
					CurrentRequest = context.Request;
					try
					{
						result = operation.Handler.Invoke(_handler, arguments);
					}
					catch (TargetInvocationException e)
					{
						throw e.InnerException;
					}
					finally
					{
						CurrentRequest = null;
					}
					var outputs = new List<object>();
					if (operation.Handler.ReturnType != typeof(void))
					{
						outputs.Add(result);
					}
					outputs.AddRange(parameters.Where(p => p.IsOut || p.ParameterType.IsByRef).Select(p => arguments[p.Position]));
					using (var writer = XmlWriter.Create(body, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
					{
						writer.WriteStartElement("s", "Envelope", EnvelopeNamespace);
						writer.WriteStartElement("Body", EnvelopeNamespace);
						operation.Response.Serialize(writer, outputs.ToArray());
						writer.WriteEndElement();
						writer.WriteEndElement();
					}
				}
				Write(context, 200, "text/xml; charset=utf-8", body.ToArray());
			}
			catch (SoapException e)
			{
				WriteFault(context, e.Code, e.Message);
			}
			catch (Exception e)
			{
				WriteFault(context, new XmlQualifiedName("InternalServiceFault", AddressingNoneNamespace), e.Message);
			}
		}

		static void WriteFault(HttpListenerContext context, XmlQualifiedName code, string message)
		{
			var body = new MemoryStream();
			using (var writer = XmlWriter.Create(body, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
			{
				writer.WriteStartElement("s", "Envelope", EnvelopeNamespace);
				writer.WriteStartElement("Body", EnvelopeNamespace);
				writer.WriteStartElement("Fault", EnvelopeNamespace);
				writer.WriteStartElement("faultcode");
				writer.WriteAttributeString("xmlns", "a", null, code.Namespace);
				writer.WriteString("a:" + code.Name);
				writer.WriteEndElement();
				writer.WriteStartElement("faultstring");
				writer.WriteAttributeString("xml", "lang", null, "en-US");
				writer.WriteString(message);
				writer.WriteEndElement();
				writer.WriteEndElement();
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
			Write(context, 500, "text/xml; charset=utf-8", body.ToArray());
		}

		static void Write(HttpListenerContext context, int status, string contentType, byte[] body)
		{
			context.Response.StatusCode = status;
			context.Response.ContentType = contentType;
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}
}
