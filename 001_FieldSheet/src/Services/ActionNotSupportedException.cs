/*
 * Signals an unsupported remote server action, storing the method name as the base message and
 * wrapping it in fuller text when Message is read.
 */
using System;
namespace FieldSheet.Services
{
	public class ActionNotSupportedException : Exception
	{
		public ActionNotSupportedException (string remoteServiceMethodName, Exception innerException) : base(remoteServiceMethodName, innerException) { 
		}

		public override string Message {
			get {
				// base.Message holds the method name passed to the constructor, so "Sync" yields:
				// Server action "Sync" not supported.
				return string.Format ("Server action \"{0}\" not supported. Possible Galrotia Mobile version mismatch", base.Message);
			}
		}
	}
}
