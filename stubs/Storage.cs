// Stand-in for XNA's Microsoft.Xna.Framework.Storage (storage devices and containers), which
// MonoGame does not have.
namespace Microsoft.Xna.Framework.Storage
{
}
