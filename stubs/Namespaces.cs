// Namespaces of outside code that the game's files import and use nothing from. A namespace
// without types does not cross assemblies, so the game's project compiles this file itself.
namespace Google2u { }
namespace FullInspector { }
namespace Puny_Internal_Types { }
namespace NSPopUp { }
namespace SCPopUp { }
