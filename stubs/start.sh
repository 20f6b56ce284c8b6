#!/usr/bin/env bash
# Starts the program: the Outlook window stand-in with the add-in, over fresh copies of the sample
# mailbox and server of stubs/SampleData (the add-in's own files go beside them).
set -e
cd "$(dirname "$0")/.."
dotnet build -v q -nologo stubs/OutlookHost/OutlookHost.csproj
dotnet build -v q -nologo 003_OutlookWorkItemsExtensionAddin/Outlook.WorkItems.Extension.Addin.csproj
run=$(mktemp -d)
cp -r stubs/SampleData/server stubs/SampleData/mailbox "$run"
mkdir -p "$run/config"
echo "Mailbox, server and settings in $run"
export OWI_SERVER_DIR="$run/server" OWI_MAILBOX_DIR="$run/mailbox" XDG_CONFIG_HOME="$run/config" MONO_IOMAP=all
exec mono stubs/OutlookHost/bin/Debug/net48/OutlookHost.exe 003_OutlookWorkItemsExtensionAddin/bin/Debug/net48/Outlook.WorkItems.Extension.Addin.dll
