// Stands in for DoozyUI and I2 Localization: the scripts only name their namespaces in using lines.
namespace DoozyUI { class Unused { } }

namespace I2.Loc { class Unused { } }
