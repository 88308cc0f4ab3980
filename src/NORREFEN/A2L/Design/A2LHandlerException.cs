/*
 * Exception thrown by the handler that carries the message plus the Info, Warning and Error texts,
 * which are copied from an A2LExceptionHelper when it is constructed.
 */
using System;

namespace NORREFEN.A2L.Design
{
    public class A2LHandlerException : Exception
    {
      #region public members
      public string Info { get; set; }
      public string Warning { get; set; }
      public string Error { get; set; }
      #endregion

      #region ctor
      /// <summary>
      /// The helper's three texts are copied right away, so later changes to the helper do not
      /// reach an exception that already exists.
      /// </summary>
      public A2LHandlerException(A2LExceptionHelper helper, string message)
            : base(message)
        {
            Info = helper.Info;
            Warning = helper.Warning;
            Error = helper.Error;
        }
        public A2LHandlerException(A2LExceptionHelper helper, string message, Exception ex)
            : base(message, ex)
        {
            Info = helper.Info;
            Warning = helper.Warning;
            Error = helper.Error;
        }
        #endregion
    }
}
