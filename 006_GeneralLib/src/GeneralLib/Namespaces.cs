// Namespaces the ServiceController's Form1 imports (using GeneralLib.ExUtil / GeneralLib.SecurityUtil);
// no type of them is used.
namespace GeneralLib.ExUtil { }
namespace GeneralLib.SecurityUtil { }
