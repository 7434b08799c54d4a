// The skill scripts beside this file say `using Utility;` but use nothing from it; the namespace only has to exist.
namespace Utility
{
}
