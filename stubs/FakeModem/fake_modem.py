#!/usr/bin/env python3
"""Fake GSM modem: stands in for a Hayes/3GPP TS 27.007 GSM modem on a serial port.

It opens a pseudo-terminal, links it as a serial-port name Mono lists (e.g. /dev/ttyUSB91),
and answers AT commands as a modem in command mode does: echo (ATE0/ATE1), identity
(+CGMI/+CGMM/+CGMR/+CGSN/+CIMI), SIM (+CPIN?), registration (+CREG?), signal (+CSQ),
operator (+COPS?), cell monitor (#MONI), setup (+CLIP=, S0=), hang-up (ATH/+CHUP).
ATD<number> "calls" the device: it connects to the TCP endpoint given with --device, answers
CONNECT 9600 and passes bytes both ways (a CSD data call). "+++" framed by one second of
silence returns to command mode (OK); ATH/AT+CHUP then drop the call, ATO resumes it.
When the device closes the connection the modem reports NO CARRIER.

Usage: fake_modem.py --link /dev/ttyUSB91 --device 127.0.0.1:15020
Prints "READY <link>" when the port is there; SIGTERM/SIGINT (or, with --stdin-eof-stops, the
end of its standard input, e.g. when the parent test process ends) remove the link and stop it.
"""
import argparse, os, select, signal, socket, sys, time, tty

GUARD_S = 1.0


def main():
    ap = argparse.ArgumentParser()
    ap.add_argument('--link', required=True)
    ap.add_argument('--device', default=None, help='host:port of the device behind a data call')
    ap.add_argument('--manufacturer', default='Telit')
    ap.add_argument('--model', default='GL868-DUAL')
    ap.add_argument('--revision', default='16.00.001')
    ap.add_argument('--imei', default='350000000000001')
    ap.add_argument('--imsi', default='250010000000001')
    ap.add_argument('--creg', type=int, default=1, help='<stat> of +CREG (1 = home network)')
    ap.add_argument('--csq', default='20,0', help='<rssi>,<ber> of +CSQ')
    ap.add_argument('--operator', default='FAKE GSM')
    ap.add_argument('--stdin-eof-stops', action='store_true')
    a = ap.parse_args()

    master, slave = os.openpty()
    tty.setraw(slave)          # the slave stays open here, so the master never reads EIO
    if os.path.lexists(a.link):
        os.remove(a.link)
    os.symlink(os.ttyname(slave), a.link)

    def stop(*_):
        try:
            os.remove(a.link)
        finally:
            os._exit(0)
    signal.signal(signal.SIGTERM, stop)
    signal.signal(signal.SIGINT, stop)
    print('READY', a.link, flush=True)

    st = {'echo': True, 'mode': 'cmd', 'sock': None, 'moni': 0}
    line = bytearray()
    esc = bytearray()
    last_rx = 0.0

    def out(b):
        os.write(master, b)

    def res(*texts, ok=True):
        out(b''.join(b'\r\n' + t.encode('ascii') + b'\r\n' for t in texts) + (b'\r\nOK\r\n' if ok else b''))

    def hang_up():
        if st['sock']:
            st['sock'].close()
            st['sock'] = None

    def command(text):
        i = text.upper().find('AT')
        if i < 0:
            return
        cmd = text[i + 2:].strip()
        u = cmd.upper()
        if u == '':
            res(ok=True)
        elif u in ('E0', 'E1', 'E'):
            st['echo'] = u == 'E1'
            res()
        elif u in ('H', 'H0', '+CHUP'):
            hang_up()
            res()
        elif u == '+CGMI':
            res(a.manufacturer)
        elif u == '+CGMM':
            res(a.model)
        elif u == '+CGMR':
            res(a.revision)
        elif u == '+CGSN':
            res(a.imei)
        elif u == '+CIMI':
            res(a.imsi)
        elif u == '+CPIN?':
            res('+CPIN: READY')
        elif u == '+CREG?':
            res('+CREG: 0,%d' % a.creg)
        elif u == '+CSQ':
            res('+CSQ: ' + a.csq)
        elif u == '+COPS?':
            res('+COPS: 0,0,"%s"' % a.operator)
        elif u.startswith('#MONI='):
            st['moni'] = int(u[6:] or 0)
            res()
        elif u == '#MONI':
            n = st['moni']
            rssi = int(a.csq.split(',')[0])
            if n == 0:
                res('#MONI: %s BSIC:07 RxQual:0 LAC:0001 Id:0001 ARFCN:62 PWR:%ddbm TA:0'
                    % (a.operator, -113 + 2 * rssi))
            else:
                res('#MONI: Adj Cell %d LAC:0001 Id:%04X ARFCN:%d PWR:%ddbm' % (n, n + 1, 60 + n, -90 - n))
        elif u.startswith(('+CLIP', 'S0', '+CMEE', '+CBST')):
            res()
        elif u.startswith('D'):
            hang_up()
            try:
                host, port = a.device.rsplit(':', 1)
                st['sock'] = socket.create_connection((host, int(port)), timeout=5)
                st['sock'].setblocking(False)
                st['mode'] = 'data'
                res('CONNECT 9600', ok=False)
            except Exception:
                st['sock'] = None
                res('NO CARRIER', ok=False)
        elif u == 'O' and st['sock']:
            st['mode'] = 'data'
            res('CONNECT 9600', ok=False)
        elif u in ('A', 'O'):
            res('NO CARRIER', ok=False)
        else:
            res('ERROR', ok=False)

    while True:
        fds = [master] + ([st['sock']] if st['sock'] else []) + ([sys.stdin] if a.stdin_eof_stops else [])
        r, _, _ = select.select(fds, [], [], 0.1)
        if sys.stdin in r and not os.read(sys.stdin.fileno(), 256):
            stop()
        now = time.monotonic()
        if esc == b'+++' and now - last_rx >= GUARD_S:
            esc.clear()
            st['mode'] = 'online'
            res()
        if st['sock'] in r:
            try:
                data = st['sock'].recv(4096)
            except BlockingIOError:
                data = b'?'
            if not data:
                hang_up()
                st['mode'] = 'cmd'
                res('NO CARRIER', ok=False)
            elif data != b'?' and st['mode'] == 'data':
                out(data)
        if master in r:
            data = os.read(master, 4096)
            silent = now - last_rx >= GUARD_S
            last_rx = now
            if st['mode'] == 'data':
                if esc or (silent and data.startswith(b'+')):
                    esc += data
                    if esc.strip(b'+') or len(esc) > 3:
                        st['sock'].sendall(bytes(esc))
                        esc.clear()
                else:
                    st['sock'].sendall(data)
                continue
            if st['echo']:
                out(data)
            for c in data:
                if c == 13:
                    command(line.decode('ascii', 'replace'))
                    line.clear()
                elif c != 10:
                    line.append(c)


if __name__ == '__main__':
    main()
