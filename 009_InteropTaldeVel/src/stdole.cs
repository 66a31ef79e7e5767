// Interop.TaldeVel.cs names "using stdole;" (the OLE automation type library) but uses none of its
// types; the namespace is declared here so that the directive resolves.
namespace stdole
{
}
