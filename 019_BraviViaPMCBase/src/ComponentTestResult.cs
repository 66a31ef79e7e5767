/*
 * Read-only record of one component check: the outcome type and the component checked, plus an
 * optional message, caught exception and stack trace text. The constructors chain, so each longer
 * one sets only its extra fields on top of the shorter one.
 */
namespace BraviVia.PMC.Base
{
	using System;
	
	public class ComponentTestResult
	{
		private ComponentTestResultType _resultType;
		private string _message;
		private string _stacktrace;
		private Exception _exception;
		private object _component;


		/// <summary>
		/// Defaults the outcome to ok; message, exception and stack trace stay null.
		/// </summary>
		public ComponentTestResult(object component) : this(component, ComponentTestResultType.ok) {}

		public ComponentTestResult(object component, ComponentTestResultType type)
		{
			_resultType = type;
			_component = component;
		}

		public ComponentTestResult(object component, ComponentTestResultType type, string message) : this(component, type)
		{
			_message = message;
		}

		/// <summary>
		/// ComponentTestHelper uses this form when VerifyComponent throws, passing the exception
		/// and a captured stack trace string.
		/// </summary>
		public ComponentTestResult(object component, ComponentTestResultType type, string message, Exception exception, string stackTrace) : this (component, type, message)
		{
			_exception = exception;
			_stacktrace = stackTrace;
		}

		public ComponentTestResultType Type{ get{return _resultType;} }

		public string Message { get { return _message; } }

		public string StackTrace {	get{return _stacktrace;} }

		public Exception OriginalException { get { return _exception; } }

		public object Component { get { return _component; } }
	}
}
