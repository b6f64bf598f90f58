/*
 * Base 3M import exception, with an optional message; the more specific 3M import exceptions
 * derive from it.
 */
using System;

namespace SylaNex.ThreeM
{
    public class _3MImportException : Exception
    {
        public _3MImportException()
        {
        }

        public _3MImportException(string exMessage)
            :base(exMessage)
        {
        }
    }
}
