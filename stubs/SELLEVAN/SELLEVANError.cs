// Stand-in for the SELLEVAN SDK's error record (SELLEVAN.SELLEVANError), passed to SDK callbacks.
namespace SELLEVAN
{
	public class SELLEVANError
	{
		public enum ErrorType
		{
			USERCANCEL,
			NETWORK,
		}

		public SELLEVANError(ErrorType errorType, int errorCode, string errorMessage)
		{
			this.errorType = errorType;
			this.errorCode = errorCode;
			this.errorMessage = errorMessage;
		}

		public ErrorType errorType { get; private set; }
		public int errorCode { get; private set; }
		public string errorMessage { get; private set; }

		public override string ToString()
		{
			return errorType + " (" + errorCode + "): " + errorMessage;
		}
	}
}
