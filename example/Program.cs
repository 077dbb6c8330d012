using System;
using SolucoesClassLibrary;

class Program
{
    // Does what a COM client does: creates Solucoes through ISolucoes and prints what SignRPS returns.
    static void Main(string[] args)
    {
        ISolucoes solucoes = new Solucoes();
        Console.WriteLine(solucoes.SignRPS(args[0], args[1]));
    }
}
