/// <summary>
/// The game's helpers' namespace, named by the using lines of the SP scenes.
/// </summary>
namespace Utils
{
}
