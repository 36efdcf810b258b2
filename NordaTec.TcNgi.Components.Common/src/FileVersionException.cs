/*
 * Defines an exception type whose constructors pass an optional message and inner exception
 * unchanged to the base Exception.
 */
using System;

namespace NordaTec.TcNgi.Components.Common
{
    public class FileVersionException : Exception
    {
        public FileVersionException(){
        }

        public FileVersionException( string message)
            :base( message)
        {
        }

        public FileVersionException( string message, Exception inner)
            :base( message, inner)
        {
        }
    }
}
