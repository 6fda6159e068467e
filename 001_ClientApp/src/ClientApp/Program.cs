/*
 * Waits for Enter, then, inside a new transaction, adds products 11 and 42 to the service's cart,
 * removes 42, and commits only if confirmation succeeds.
 */
using System;
using System.Transactions;

namespace ClientApp
{
    class Program
    {
        static void Main(string[] args)
        {
            Console.WriteLine("Devam etmek için bir tuşa basınız");
            Console.ReadLine();

            Siparis_Yonetim_ServisiClient istemci = new Siparis_Yonetim_ServisiClient("Siparis_Yonetim_Servisi");
            using (TransactionScope kapsam = new TransactionScope(TransactionScopeOption.RequiresNew))
            {
                istemci.SepeteEkle(11);
                istemci.SepeteEkle(42);
                istemci.SepettenCikar(42);
                // If confirmation returns false, the scope is disposed without Complete, so the
                // transaction rolls back.
                if (istemci.SepetiOnayla())
                    kapsam.Complete();
            }

            Console.ReadLine();
        }
    }
}
