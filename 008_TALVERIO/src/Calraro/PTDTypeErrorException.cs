using System;
using System.Runtime.Serialization;

namespace Calraro
{
/// <summary>
/// Thrown by the Ensure2 checks when a value does not have the expected shape or branch.
/// </summary>
public class PTDTypeErrorException : ApplicationException
{
	public PTDTypeErrorException()
	{
	}

	public PTDTypeErrorException(string message) : base(message)
	{
	}

	public PTDTypeErrorException(string message, Exception inner) : base(message, inner)
	{
	}

	/// <summary>
	/// Serialization constructor, needed so the exception can cross serialization boundaries like
	/// other ApplicationException types.
	/// </summary>
	protected PTDTypeErrorException(SerializationInfo info, StreamingContext context) : base(info, context)
	{
	}
}
}
