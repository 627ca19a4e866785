# Sourced by the scripts: deps PKG... installs the Debian packages that are not installed yet.
deps() {
    local missing=()
    for p in "$@"; do dpkg -s "$p" >/dev/null 2>&1 || missing+=("$p"); done
    [ ${#missing[@]} -eq 0 ] && return 0
    [ -n "$DEPS_UPDATED" ] || { apt-get update; export DEPS_UPDATED=1; }
    DEBIAN_FRONTEND=noninteractive apt-get install -y "${missing[@]}"
}
