/*
 * Reports a session's errors and warnings through Input, with the text FormatMessage builds. An
 * error also releases the session's resource, then throws an Exception that carries the same text.
 */
using System;
using System.Collections;
using System.IO;

internal sealed class FailureHandler : ErrorHandlerBase
{
    /**
       * constructor
       */
    public FailureHandler(Session session)
    {
        this.session = session;
    }
    public override void ThrowError()
    {
        string message = FormatMessage();
        // The message reaches Input.Error before session.Resource.Release() runs and before the throw.
        Input.Error(session.GetInput(), session.GetInput().ClientData, StringTable.GetString(-485957628), StringTable.GetString(-485960314), new object[] { message });

        session.Resource.Release();

        throw new Exception(message);
    }
    public override void EmitWarning()
    {
        string message = FormatMessage();
        // A warning only reports: nothing is released and the caller goes on.
        Input.Warning(session.GetInput(), session.GetInput().ClientData, StringTable.GetString(-485957628), StringTable.GetString(-485960314), new object[] { message });
    }
    Session session;
}
