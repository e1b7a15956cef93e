#!/usr/bin/env bash
# Installs what is missing, builds the game and runs its tests in a virtual display.
set -euo pipefail
cd "$(dirname "$0")"
bash .ci/install
STORAGE_DEVICE="$(mktemp -d)" ALSOFT_DRIVERS=null xvfb-run -a dotnet test tests/GameTests
