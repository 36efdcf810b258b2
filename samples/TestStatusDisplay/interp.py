# The test interpreter's side of VCL Scope (TestStatusDisplay), for trying it by hand: publishes the TestStatus
# struct in the RDB stand-in ($RDB_DIR/TestStatus.struct) and mails the TestStatusDisplay slot ($MAILSLOT_DIR).
#   python3 interp.py status Startup:2:3 Shutdown:1:2:Startup   (name:script line:status[:parent]; status 2 paused, 3 running)
#   python3 interp.py mail "ProcOnBreakPoint:Startup,1"          (also CurrentBPs:..., LocalVariableValues:..., ReadProcDump, DIE)
import ctypes, os, struct, sys, tempfile
out = os.path.join(os.path.dirname(os.path.abspath(__file__)), "..", "..", "out")
if sys.argv[1] == "status":
    native = ctypes.CDLL(os.path.join(out, "libAutomationPanel.Native.so"))
    tests = [a.split(":") for a in sys.argv[2:]]
    col = lambda f, vals: struct.pack("<50" + f, *(vals + [0] * (50 - len(vals))))
    h = lambda n: native.TestInfo_hashid(n.encode())
    data = (struct.pack("<i", len(tests)) + col("i", [h(t[0]) for t in tests]) + col("h", [2] * len(tests))
            + col("f", [1.0] * len(tests)) + col("h", [int(t[1]) for t in tests]) + col("h", [int(t[2]) for t in tests])
            + col("i", [h(t[3]) if len(t) > 3 else 0 for t in tests]) + col("i", list(range(100, 100 + len(tests))))
            + bytes(24))
    rdb = os.environ.get("RDB_DIR") or os.path.join(tempfile.gettempdir(), "rdb")
    os.makedirs(rdb, exist_ok=True)
    with open(os.path.join(rdb, "TestStatus.struct"), "wb") as f:
        f.write(data)
else:
    mailbox = ctypes.CDLL(os.path.join(out, "libmailbox.so"))
    m = sys.argv[2].encode()
    sys.exit(mailbox.SendToMailslot(b"\\\\.\\mailslot\\Data_Engine", b"\\\\.\\mailslot\\TestStatusDisplay", m, len(m), 0))
