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
        string message = __n90ff1b2d37e487a25e89b71a();
        // The message reaches Input.axg before session.ayq.cxw() runs and before the throw.
        Input.axg(session.des(), session.des().avy, StringTable.GetString(-485957628), StringTable.GetString(-485960314), new object[] { message });

        session.ayq.cxw();

        throw new Exception(message);
    }
    public override void __n13f3641ddcde3cabe1fc87b2()
    {
        string message = __n90ff1b2d37e487a25e89b71a();
        Input.axh(session.des(), session.des().avy, StringTable.GetString(-485957628), StringTable.GetString(-485960314), new object[] { message });
    }
    Session session;
}
