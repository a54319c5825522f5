// Namespaces Form1 imports that hold no type here. An empty namespace is not emitted into an
// assembly, so they are declared in this one (GeneralLib's declarations don't reach it).
namespace GeneralLib.ExUtil { }
namespace GeneralLib.SecurityUtil { }
namespace GardaLinPMService.ClassDefinition { }
