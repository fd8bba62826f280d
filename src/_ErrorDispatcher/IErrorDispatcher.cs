/*
 * Contract for handling an error code paired with the protocol command it belongs to.
 */
namespace _ErrorDispatcher
{
    public interface IErrorDispatcher
    {
        void ErrorDispatcher(CProto.command cmd, ErrorCodeDef.CONSTANT errorCode);
    }
}
