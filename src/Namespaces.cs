/*
 * Namespaces that some files import (using Engine.Utils / OfflineGame / GameLogic) but take
 * nothing from; declared here so those imports resolve.
 */
namespace Engine.Utils
{
}

namespace OfflineGame
{
}

namespace GameLogic
{
}
