// Stand-in for namespaces the code imports but uses nothing from: Boomlagoon JSON, I2 Localization and HOTween's plug-ins.
namespace Boomlagoon.JSON
{
}

namespace I2.Loc
{
}

namespace Holoville.HOTween.Plugins
{
}
