/*
 * Hosts the SiparisYonetici service until one line of console input arrives, then closes the host.
 */
using System;
using System.ServiceModel;

namespace NorthwindYonetici
{
    class Program
    {
        static void Main(string[] args)
        {
            ServiceHost sunucu = new ServiceHost(typeof(SiparisYonetici));
            sunucu.Open();
            // The tests poll for the word "hazır" in this line before calling the service.
            Console.WriteLine("Sipariş Yönetim Servisi hazır. Kapatmak için bir tuşa basınız");
            Console.ReadLine();
            sunucu.Close();
        }
    }
}
