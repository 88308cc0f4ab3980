using System;
using System.IO;
using System.IO.Pipes;
using System.Text;

/// <summary>
/// The start of YesWeCan, as RaceCon's MS25 flash runs it:
/// <c>-m pipe -c cnf -h hex -t 7e0 -r 7e8 -s 1000000</c>. It loads the configuration and hex
/// file, chooses the first reprogramming and steps it over the CAN box, the tool's requests on the
/// -t id and the unit's answers on the -r id at the -s baud rate. Its messages go to the pipe, one
/// message a connection: MS25_CLIENT_FW_READY, STATUS:service, PROGRESS:percent, then FINISHED or
/// ERROR:text.
/// </summary>
static class Program
{
    private static string mPipeName;

    static int Main(string[] args)
    {
        string cnfFile = null, hexFile = null;
        uint toolId = 0x7E0, unitId = 0x7E8, baudRate = 1000000;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "-m": mPipeName = args[i + 1]; break;
                case "-c": cnfFile = args[i + 1]; break;
                case "-h": hexFile = args[i + 1]; break;
                case "-t": toolId = Convert.ToUInt32(args[i + 1], 16); break;
                case "-r": unitId = Convert.ToUInt32(args[i + 1], 16); break;
                case "-s": baudRate = Convert.ToUInt32(args[i + 1]); break;
            }
        }
        Send("MS25_CLIENT_FW_READY");
        var rpg = new ELRONEXRpg();
        try
        {
            int loaded = rpg.LoadFiles(hexFile, cnfFile);
            if (loaded != ReprogHAL.REPROG_OK)
            {
                return Fail($"Cannot load {Path.GetFileName(loaded == ReprogHAL.REPROG_CFG_NOK ? cnfFile : hexFile)}: {rpg.GetLastError()}");
            }
            if (!rpg.SetReprog(0))
            {
                return Fail(rpg.GetLastError());
            }
            using (var box = CanBox.Open(toolId, unitId, baudRate, out string error))
            {
                if (box == null)
                {
                    return Fail(error);
                }
                string answer = null, request = null, service = null;
                int percent = 0;
                while (true)
                {
                    bool pending = false;
                    if (rpg.Thread_ReprogMain(ref answer, ref request, ref percent, ref pending, ref service))
                    {
                        Send("STATUS:" + service);
                        Send("PROGRESS:" + percent);
                        if (!box.Write(request))
                        {
                            return Fail("The CAN box could not send: " + service);
                        }
                    }
                    else if (rpg.reprogFinishedOk)
                    {
                        Send("FINISHED");
                        return 0;
                    }
                    else if (!pending)
                    {
                        return Fail(rpg.GetLastError());
                    }
                    // a service that may answer "pending" gets the long wait; the reset wants no answer
                    answer = null;
                    if (rpg.lstServices[rpg.flowPtr].isWaitingAnswer && (answer = box.Read(pending ? 5000 : 1000)) == null)
                    {
                        return Fail("No answer from the control unit: " + service);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            return Fail(ex.Message);
        }
    }

    private static int Fail(string text)
    {
        Send("ERROR:" + text);
        return 1;
    }

    private static void Send(string message)
    {
        using (var pipe = new NamedPipeClientStream(".", mPipeName, PipeDirection.Out))
        {
            pipe.Connect(5000);
            byte[] bytes = Encoding.Default.GetBytes(message);
            pipe.Write(bytes, 0, bytes.Length);
            pipe.Flush();
        }
    }
}
