#!/usr/bin/env python3
"""Stand-in for the pixiv site, so that the program can log in, fetch and download here.

An HTTP proxy on 127.0.0.1 that answers for www.pixiv.net (http, and https through CONNECT with
a certificate for www.pixiv.net made with openssl at start) and for its image hosts, from the
account and works in site.json. It is not the real site: only the pages and markup that the
program reads are rendered.
"""
import argparse
import html
import json
import os
import secrets
import ssl
import struct
import subprocess
import tempfile
import zlib
from http.cookies import SimpleCookie
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit

PAGE = '<html><head><meta charset="utf-8"><title>pixiv</title></head><body>{}</body></html>'
LOGIN = ('<form action="index.php" method="post"><input type="hidden" name="mode" value="login">'
         '<input name="pixiv_id"><input type="password" name="pass"></form>')
MYPAGE = ('<div class="profile_area"><a href="member.php"><img src="http://img01.pixiv.net/profile/{pid}/profile.png"></a></div>'
          '<div id="following-container"><p class="followers"><a href="bookmark.php?type=reg_user">フォロワー'
          '<span class="count">{followers}</span></a></p></div>'
          '<div id="mypixiv-container"><div class="count">{mypixiv}</div></div>')
WORK = ('<li id="li_{id}"><a href="member_illust.php?mode=medium&illust_id={id}">'
        '<img src="http://img01.pixiv.net/img/{pid}/{id}_s.png">{title}</a><ul class="count-list">'
        '<li><span>コメント：{comments}</span></li><li><span>閲覧数：{views}</span></li>'
        '<li><span>評価回数：{ratings}</span></li><li><span>総合点：{points}</span></li></ul>{bookmark}</li>')
BOOKMARK = '<a class="bookmark-count ui-tooltip" href="bookmark_detail.php?illust_id={id}">{bookmarks}</a>'
MEDIUM = ('<div class="works_display"><a href="member_illust.php?mode=big&illust_id={id}">'
          '<img src="http://img01.pixiv.net/img/{pid}/{id}_m.png"></a></div>'
          '<p class="works_caption">{caption}</p><ul id="tags">{tags}</ul>')
DATA = {}
SESSIONS = {}  # session cookie -> logged in


def png(seed):
    """A 32x32 PNG of one colour chosen by seed."""
    row = b'\0' + bytes((seed * 67 % 256, seed * 151 % 256, seed * 199 % 256)) * 32

    def chunk(kind, data):
        return struct.pack('>I', len(data)) + kind + data + struct.pack('>I', zlib.crc32(kind + data))
    return (b'\x89PNG\r\n\x1a\n' + chunk(b'IHDR', struct.pack('>IIBBBBB', 32, 32, 8, 2, 0, 0, 0))
            + chunk(b'IDAT', zlib.compress(row * 32)) + chunk(b'IEND', b''))


class Handler(BaseHTTPRequestHandler):
    protocol_version = 'HTTP/1.1'
    tunnel_host = None  # after CONNECT, the host that the TLS requests go to

    def do_CONNECT(self):
        self.send_response(200, 'Connection established')
        self.end_headers()
        self.connection = self.server.tls.wrap_socket(self.connection, server_side=True)
        self.rfile = self.connection.makefile('rb')
        self.wfile = self.connection.makefile('wb', buffering=0)
        self.tunnel_host = self.path.split(':')[0]
        self.close_connection = False

    def do_GET(self):
        self.route(b'')

    def do_POST(self):
        self.route(self.rfile.read(int(self.headers.get('Content-Length', 0))))

    def reply(self, status, kind, body, cookie=None):
        self.send_response(status)
        self.send_header('Content-Type', kind)
        self.send_header('Content-Length', str(len(body)))
        if cookie:
            self.send_header('Set-Cookie', 'PHPSESSID=%s; path=/' % cookie)
        self.end_headers()
        self.wfile.write(body)

    def page(self, body, cookie=None):
        self.reply(200, 'text/html; charset=utf-8', PAGE.format(body).encode('utf-8'), cookie)

    def route(self, body):
        url = urlsplit(self.path)
        host = self.tunnel_host or url.hostname or self.headers.get('Host', '').split(':')[0]
        query = {key: values[0] for key, values in parse_qs(url.query).items()}
        account, pid = DATA['account'], DATA['account']['pixiv_id']
        cookie = SimpleCookie(self.headers.get('Cookie', '')).get('PHPSESSID')
        session = cookie.value if cookie and cookie.value in SESSIONS else None
        works = {str(work['id']): work for work in DATA['works']}
        work = works.get(query.get('illust_id'))
        if host != 'www.pixiv.net':
            return self.image(host, url.path, works)
        if url.path == '/index.php' and not body:
            session = secrets.token_hex(8)
            SESSIONS[session] = False
            return self.page(LOGIN, session)
        if url.path == '/index.php':
            form = {key: values[0] for key, values in parse_qs(body.decode('utf-8')).items()}
            if session and form.get('mode') == 'login' and form.get('pixiv_id') == pid and form.get('pass') == account['password']:
                SESSIONS[session] = True
                return self.page(MYPAGE.format(pid=pid, followers=account['followers'], mypixiv=account['mypixiv']))
            return self.page(LOGIN)
        if url.path != '/member_illust.php' or not SESSIONS.get(session):
            return self.page(LOGIN)
        if query.get('order') == 'date_d':
            size, number = DATA['page_size'], int(query.get('p', 1))
            shown = sorted(DATA['works'], key=lambda work: -work['id'])[(number - 1) * size:number * size]
            return self.page('<div class="display_works linkStyleWorks"><ul>%s</ul></div>' % ''.join(
                WORK.format(pid=pid, title=html.escape(work['title']), bookmark=BOOKMARK.format(**work) if work['bookmarks'] else '',
                            **{key: value for key, value in work.items() if key != 'title'}) for work in shown))
        if work is None:
            return self.reply(404, 'text/plain', b'not found')
        if query.get('mode') == 'medium':
            tags = ''.join('<li><a href="tags.php?tag={0}">{0}</a></li>'.format(html.escape(tag)) for tag in work['tags'])
            return self.page(MEDIUM.format(pid=pid, id=work['id'], caption=html.escape(work['caption']), tags=tags))
        # The big page: the first image, and for a work of several pages every page's URL in a script.
        pages = ['http://img01.pixiv.net/img/%s/%d_p%d.png' % (pid, work['id'], n) for n in range(work['pages'])]
        first = pages[0] if work['pages'] > 1 else 'http://img01.pixiv.net/img/%s/%d.png' % (pid, work['id'])
        script = 'var pages = %s;' % json.dumps(pages) if work['pages'] > 1 else ''
        return self.page('<img src="%s"><script>%s</script>' % (first, script))

    def image(self, host, path, works):
        parts = path.split('/')
        name = parts[-1].rsplit('.', 1)[0]
        work = works.get(name.split('_')[0])
        page = name.split('_p')[1] if '_p' in name else '0'
        known = (path == '/profile/%s/profile.png' % DATA['account']['pixiv_id']
                 or work is not None and page.isdigit() and int(page) < work['pages'] and parts[1:3] == ['img', DATA['account']['pixiv_id']])
        if not host.endswith('.pixiv.net') or not known:
            return self.reply(404, 'text/plain', b'not found')
        if not self.headers.get('Referer', '').startswith(('http://www.pixiv.net/', 'https://www.pixiv.net/')):
            return self.reply(403, 'text/plain', b'forbidden')
        self.reply(200, 'image/png', png(work['id'] + int(page) if work else 1))


def main():
    parser = argparse.ArgumentParser(description=__doc__)
    parser.add_argument('--port', type=int, default=8080)
    parser.add_argument('--cert-dir', default=tempfile.mkdtemp(), help='where cert.pem and key.pem are written')
    parser.add_argument('--data', default=os.path.join(os.path.dirname(os.path.abspath(__file__)), 'site.json'))
    args = parser.parse_args()
    with open(args.data, encoding='utf-8') as data:
        DATA.update(json.load(data))
    cert, key = os.path.join(args.cert_dir, 'cert.pem'), os.path.join(args.cert_dir, 'key.pem')
    subprocess.run(['openssl', 'req', '-x509', '-newkey', 'rsa:2048', '-nodes', '-days', '30', '-subj', '/CN=www.pixiv.net',
                    '-addext', 'subjectAltName=DNS:www.pixiv.net', '-keyout', key, '-out', cert], check=True, capture_output=True)
    server = ThreadingHTTPServer(('127.0.0.1', args.port), Handler)
    server.tls = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
    server.tls.load_cert_chain(cert, key)
    print('serving on 127.0.0.1:%d, certificate %s' % (args.port, cert), flush=True)
    server.serve_forever()


if __name__ == '__main__':
    main()
