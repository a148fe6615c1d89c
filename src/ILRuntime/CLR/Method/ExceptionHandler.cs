/*
 * Holds one exception-handling region of a method: its handler kind, the try and handler bounds,
 * and the caught type.
 */
using ILRuntime.CLR.TypeSystem;
namespace ILRuntime.CLR.Method
{
    internal class ExceptionHandler
    {
        public ExceptionHandlerType HandlerType { get; set; }
        public int TryStart { get; set; }
        public int TryEnd { get; set; }
        public int HandlerStart { get; set; }
        public int HandlerEnd { get; set; }
        public IType CatchType { get; set; }
    }

}
