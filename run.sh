#!/usr/bin/env bash
# Usage: bash run.sh test [xunit options]  |  bash run.sh example PORT [SECONDS]
# Sets up what is missing (Mono's class libraries, a 32-bit Mono runtime), builds, and runs the tests
# or the example in a 32-bit process, where a pointer is 4 bytes as the library's layouts need.
set -euo pipefail
cd "$(dirname "$0")"
M32=${MONO32_DIR:-/opt/mono32}
export DEBIAN_FRONTEND=noninteractive

if [ ! -f /usr/lib/mono/4.5/mscorlib.dll ]; then
    apt-get update -q && apt-get install -y -q mono-devel
fi
case "$(dpkg --print-architecture)" in
    amd64) arch=i386; qemu=qemu-i386 ;;
    arm64) arch=armhf; qemu=qemu-arm ;;
    *) arch=$(dpkg --print-architecture); qemu= ;;
esac
if [ ! -x "$M32/usr/bin/mono-sgen" ]; then
    dpkg --add-architecture "$arch"
    apt-get update -q
    apt-get install -y -q "libc6:$arch" "libgcc-s1:$arch" "libgssapi-krb5-2:$arch" "zlib1g:$arch"
    tmp=$(mktemp -d)
    (cd "$tmp" && apt-get download "mono-runtime-sgen:$arch" "mono-runtime-common:$arch")
    mkdir -p "$M32"
    for deb in "$tmp"/*.deb; do dpkg-deb -x "$deb" "$M32"; done
    sed "s#\$mono_libdir#$M32/usr/lib#g" "$M32/etc/mono/config" > "$M32/config"
fi
mono32=("$M32/usr/bin/mono-sgen" --config "$M32/config")
if ! "${mono32[@]}" --version > /dev/null 2>&1; then
    # This processor cannot run 32-bit code itself: emulate it.
    command -v "$qemu" > /dev/null || apt-get install -y -q qemu-user
    mono32=("$qemu" -L / "${mono32[@]}")
fi

case "${1:-test}" in
    test)
        shift || true
        dotnet build tests/Tests.csproj -c Release -nologo -v q
        packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
        exec "${mono32[@]}" "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
            tests/bin/Release/net48/Tests.dll -parallel none "$@"
        ;;
    example)
        shift
        dotnet build example/Example.csproj -c Release -nologo -v q
        exec "${mono32[@]}" example/bin/Release/net48/Example.exe "$@"
        ;;
    *)
        echo "usage: bash run.sh test [xunit options] | bash run.sh example PORT [SECONDS]" >&2
        exit 2
        ;;
esac
