// The game's namespaces that its files import and use nothing from.
namespace Storage { }
namespace Useful_class { }
namespace ItemAttackModes { }
