// The project's own namespaces that some files import; no type in them is used.
namespace Assets.Scripts { }
namespace Assets.Scripts.Heatsaver { }
namespace Assets.Scripts.Heatsaver.Factories { }
namespace Storage { }
