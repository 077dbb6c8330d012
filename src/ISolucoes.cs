/*
 * Declares a dual COM interface, usable by early or late binding, exposing one string-signing
 * method.
 */
using System.Runtime.InteropServices;

namespace SolucoesClassLibrary
{
    [Guid("0095E40B-8274-4C73-AA46-B913A596C108")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISolucoes
    {
        string SignRPS(string certName, string sAssinatura);
    }
}
