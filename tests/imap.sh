#!/usr/bin/env bash
# Starts a private Dovecot IMAP server for the import tests on 127.0.0.1:$1, with the user
# "tester" and the password "secret"; prints its folder (its master.pid is under run/).
port=$1
dir=$(mktemp -d)
chmod 755 "$dir"
mkdir -p "$dir/run" "$dir/home"
chown nobody:nogroup "$dir/home"
echo "tester:{PLAIN}secret" > "$dir/users"
cat > "$dir/dovecot.conf" <<CONF
protocols = imap
listen = 127.0.0.1
base_dir = $dir/run
state_dir = $dir/run
log_path = $dir/dovecot.log
ssl = no
disable_plaintext_auth = no
auth_mechanisms = plain login
passdb {
  driver = passwd-file
  args = scheme=PLAIN username_format=%u $dir/users
}
userdb {
  driver = static
  args = uid=nobody gid=nogroup home=$dir/home/%u
}
mail_location = maildir:~/Maildir
service imap-login {
  inet_listener imap {
    address = 127.0.0.1
    port = $port
  }
  inet_listener imaps {
    port = 0
  }
}
service stats {
  unix_listener stats-writer {
    mode = 0666
  }
}
CONF
dovecot -c "$dir/dovecot.conf" && echo "$dir"
