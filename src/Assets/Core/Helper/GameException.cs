/*
 * An ApplicationException subclass that adds no members, only the four usual constructors,
 * including the serialization one that rebuilds an instance from stored data.
 */
namespace Assets.Core.Helper
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class GameException : ApplicationException
    {
        public GameException()
        {
        }

        public GameException(string message) : base(message)
        {
        }

        public GameException(string message, Exception inner) : base(message, inner)
        {
        }

        public GameException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
