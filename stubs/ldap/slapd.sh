#!/usr/bin/env bash
# Stand-in for the Active Directory domain controller: Debian's slapd on a loopback port,
# with its own data folder, a generated slapd.conf, the AD schema subset (ad.schema) and
# the seed (seed.ldif). Touches no system configuration and needs no root.
#   slapd.sh start [DIR] [PORT]   DIR: data folder (default: a new temporary one);
#                                 PORT: default 3890.
#                                 Seeds DIR on first start; prints "DIR PORT".
#   slapd.sh stop DIR             stops the slapd whose pid file is in DIR.
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
suffix="DC=gardalin,DC=test"
admins="CN=Domain Admins,CN=Users,$suffix"

case "${1:-}" in
start)
    dir="${2:-}"
    [ -n "$dir" ] || dir="$(mktemp -d "${TMPDIR:-/tmp}/gardalin-ldap.XXXXXX")"
    port="${3:-3890}"
    mkdir -p "$dir/data"
    dir="$(cd "$dir" && pwd)"
    if [ -f "$dir/slapd.pid" ] && kill -0 "$(cat "$dir/slapd.pid")" 2>/dev/null; then
        echo "slapd already runs for $dir (pid $(cat "$dir/slapd.pid"))" >&2; exit 1
    fi
    cat > "$dir/slapd.conf" <<EOF
include /etc/ldap/schema/core.schema
include /etc/ldap/schema/cosine.schema
include /etc/ldap/schema/inetorgperson.schema
include $here/ad.schema
pidfile $dir/slapd.pid
argsfile $dir/slapd.args
modulepath /usr/lib/ldap
moduleload back_mdb
moduleload memberof
sizelimit unlimited
password-hash {SSHA}

database mdb
suffix "$suffix"
directory $dir/data
maxsize 104857600

overlay memberof
memberof-group-oc group
memberof-member-ad member
memberof-memberof-ad memberOf
memberof-refint true

# the root DSE and the schema: anyone
access to dn.base="" by * read
access to dn.base="cn=Subschema" by * read
# a locked-out or disabled account cannot bind (as AD refuses them); admins may still reset it
access to attrs=userPassword filter=(|(lockoutTime>=1)(userAccountControl:1.2.840.113556.1.4.803:=2))
    by group/group/member.exact="$admins" write
    by * none
# users bind; an account may change its own password; the administrators' group sets any
access to attrs=userPassword
    by group/group/member.exact="$admins" write
    by self write
    by anonymous auth
    by * none
# anonymous may find an account's DN by its logon names (the client resolves DOMAIN\\user)
access to attrs=entry,objectClass,sAMAccountName,userPrincipalName
    by group/group/member.exact="$admins" write
    by * read
access to *
    by group/group/member.exact="$admins" write
    by users read
    by * none
EOF
    if [ ! -f "$dir/data/data.mdb" ]; then
        /usr/sbin/slapadd -q -f "$dir/slapd.conf" -l "$here/seed.ldif"
    fi
    /usr/sbin/slapd -f "$dir/slapd.conf" -h "ldap://127.0.0.1:$port/"
    for _ in $(seq 50); do
        if ldapsearch -x -LLL -H "ldap://127.0.0.1:$port/" -b "" -s base namingContexts >/dev/null 2>&1; then
            echo "$dir $port"; exit 0
        fi
        sleep 0.1
    done
    echo "slapd did not answer on 127.0.0.1:$port" >&2; exit 1
    ;;
stop)
    dir="${2:?usage: slapd.sh stop DIR}"
    [ -f "$dir/slapd.pid" ] || exit 0
    pid="$(cat "$dir/slapd.pid")"
    kill "$pid" 2>/dev/null || true
    for _ in $(seq 100); do
        kill -0 "$pid" 2>/dev/null || { rm -f "$dir/slapd.pid"; exit 0; }
        sleep 0.1
    done
    echo "slapd (pid $pid) did not stop" >&2; exit 1
    ;;
*)
    echo "usage: slapd.sh start [DIR] [PORT] | stop DIR" >&2; exit 2
    ;;
esac
