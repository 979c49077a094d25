/*
 * Adds an exception type with the usual three constructors, each passing its message and inner
 * exception straight to Exception.
 */
using System;

namespace BPLOT_BUILDER
{
    class ParseFaildException : Exception
    {
        public ParseFaildException() : base() { }
        public ParseFaildException(string message) : base(message) { }
        public ParseFaildException(string message, Exception inner) : base(message, inner) { }
    }
}
