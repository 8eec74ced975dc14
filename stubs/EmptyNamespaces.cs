// A plain stand-in for the DLib, SimpleJSON and DestroyIt plug-ins, written for this project; not the
// plug-ins' code. The scripts only name these namespaces in using directives.
namespace DLib
{
}

namespace SimpleJSON
{
}

namespace DestroyIt
{
}
