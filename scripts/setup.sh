#!/usr/bin/env bash
# Installs, as root and idempotently, what the build, the tests and the host example need: the
# toolchain from Debian and a 32-bit Mono runtime unpacked into .mono32/ (see README).
set -euo pipefail
cd "$(dirname "$0")/.."
case "$(dpkg --print-architecture)" in
  amd64) arch=i386 gcc=gcc-multilib ;;
  arm64) arch=armhf gcc=gcc-arm-linux-gnueabihf ;;
  *) arch=$(dpkg --print-architecture) gcc=gcc ;;
esac
packages="mono-devel libc6:$arch zlib1g:$arch libgssapi-krb5-2:$arch $gcc binutils-mingw-w64-i686"
if ! dpkg -s $packages >/dev/null 2>&1; then
  dpkg --add-architecture "$arch"
  apt-get update -q
  DEBIAN_FRONTEND=noninteractive apt-get install -y -q --no-install-recommends $packages
fi
if [ ! -x .mono32/usr/bin/mono-sgen ]; then
  rm -rf .mono32 && mkdir -p .mono32/debs
  (cd .mono32/debs && apt-get download "mono-runtime-sgen:$arch" "mono-runtime-common:$arch")
  for deb in .mono32/debs/*.deb; do dpkg -x "$deb" .mono32; done
  sed -i "s|\$mono_libdir|$PWD/.mono32/usr/lib|g" .mono32/etc/mono/config
fi
