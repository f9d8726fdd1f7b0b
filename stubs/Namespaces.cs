// Stands in for the namespaces that src files import with `using` but never use a member of:
// outside libraries (JsonFx, MiniJSON, Prime31's JSON and rest kit, PlayerIO, SmartLocalization,
// EMTween, N.PCL, RedBlueGames) and the maker's own (ObroVio, GameData, ObneTix.AndroidUtils).
// A namespace exists only with a type in it, so each holds one empty placeholder.

namespace JsonFx.Json { internal class NamespacePlaceholder { } }
namespace MiniJSON { internal class NamespacePlaceholder { } }
namespace p31.thinqjson3 { internal class NamespacePlaceholder { } }
namespace P31RestKit { internal class NamespacePlaceholder { } }
namespace PlayerIOClient { internal class NamespacePlaceholder { } }
namespace SmartLocalization { internal class NamespacePlaceholder { } }
namespace EMTween { internal class NamespacePlaceholder { } }
namespace N.PCL { internal class NamespacePlaceholder { } }
namespace N.PCL.Net.Conduit.Managers { internal class NamespacePlaceholder { } }
namespace N.PCL.Extensions { internal class NamespacePlaceholder { } }
namespace RedBlueGames { internal class NamespacePlaceholder { } }
namespace ObroVio { internal class NamespacePlaceholder { } }
namespace ObroVio.ExtensionMethods { internal class NamespacePlaceholder { } }
namespace GameData { internal class NamespacePlaceholder { } }
namespace ObneTix.AndroidUtils { internal class NamespacePlaceholder { } }
