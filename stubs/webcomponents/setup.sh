#!/usr/bin/env bash
# Stands in for the installer of "GardaLin Password Manager Web Components" (not in this repository)
# and for the IIS site it sets up. Makes, for a run:
#  - the product's Uninstall entry HKLM\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\<product>
#    (DisplayName, InstallLocation = WEBDIR) that GeneralLib.Install.ProgramInfo.GetProductInfo reads,
#    written through Mono's registry (files under /etc/mono/registry, or $MONO_REGISTRY_PATH when set);
#  - WEBDIR/WebserviceSettings.xml with the site name and port (and the same file in LAUNCHERDIR if given:
#    WebClientLauncher first loads the one beside its exe);
#  - the applicationHost file $IIS_APPHOST_CONFIG (default ~/.iis/applicationHost.config) holding that
#    site: name, id, binding http "*:PORT:". An empty SITENAME makes no site.
# Usage: setup.sh SITENAME SITEID PORT WEBDIR [LAUNCHERDIR]
set -euo pipefail
name=$1 id=$2 port=$3 webdir=$(realpath -m "$4") launcher=${5:-}
config=${IIS_APPHOST_CONFIG:-$HOME/.iis/applicationHost.config}
mkdir -p "$webdir" "$(dirname "$config")"

settings="<webservicesettings><port>$port</port><websitename>$name</websitename><applicationpool /></webservicesettings>"
echo "$settings" > "$webdir/WebserviceSettings.xml"
if [ -n "$launcher" ]; then echo "$settings" > "$launcher/WebserviceSettings.xml"; fi

site=""
if [ -n "$name" ]; then
  site="<site name=\"$name\" id=\"$id\"><application path=\"/\"><virtualDirectory path=\"/\" physicalPath=\"$webdir\" /></application><bindings><binding protocol=\"http\" bindingInformation=\"*:$port:\" /></bindings></site>"
fi
cat > "$config" <<EOF
<configuration>
  <system.applicationHost>
    <sites>$site</sites>
  </system.applicationHost>
</configuration>
EOF

PRODUCT="GardaLin Password Manager Web Components" WEBDIR="$webdir" csharp -e '
var product = Environment.GetEnvironmentVariable("PRODUCT");
var key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + product);
key.SetValue("DisplayName", product);
key.SetValue("InstallLocation", Environment.GetEnvironmentVariable("WEBDIR"));
key.Close();'
echo "site \"$name\" (id $id, http *:$port:) in $config; settings in $webdir; registry entry written"
