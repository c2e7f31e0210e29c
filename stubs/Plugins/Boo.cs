// Stands in for the Boo runtime (Boo.Lang.dll): the converted scripts only name this namespace.
namespace Boo.Lang.Runtime
{
}
