# Advances CLOCK_TIME in the RDB stand-in, as the data engine does (ZenreLor waits for it to change).
import ctypes, sys, time
rdb = ctypes.CDLL(sys.argv[1] if len(sys.argv) > 1 else "out/libremotedb.so")
rdb.RDBConnect(b".")
h, t = ctypes.c_int(-1), ctypes.c_short(-1)
rdb.RDBGetHandle(b"CLOCK_TIME", b"dEU", ctypes.byref(t), ctypes.byref(h))
start = time.time()
while True:
    v = ctypes.c_double(time.time() - start)
    rdb.RDBWriteDouble(h, ctypes.byref(v))
    time.sleep(0.1)
