/*
 * End-to-end tests that start the built service and client executables under mono and count fixed
 * phrases in what the service prints. ServisIle starts the service, waits for its ready line, runs
 * the given calls, then writes a newline so the service closes. It returns the captured output for
 * the assertions.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Transactions;
using Xunit;

// Starts the two built programs as the README does and reads what the service prints.
public class SiparisYoneticiTests
{
    /// <summary>
    /// Four directories above the test binary folder; the relative executable paths below are
    /// joined to it.
    /// </summary>
    static readonly string kok = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));

    static Process Baslat(string exe, StringBuilder cikti)
    {
        Process islem = Process.Start(new ProcessStartInfo("mono", Path.Combine(kok, exe))
        {
            UseShellExecute = false,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            StandardOutputEncoding = Encoding.UTF8
        });
        // Output events arrive on another thread, so appends are locked; the null Data at end of
        // stream adds an empty line.
        islem.OutputDataReceived += (s, e) => { lock (cikti) cikti.AppendLine(e.Data); };
        islem.BeginOutputReadLine();
        return islem;
    }

    // Runs the service around the given calls and returns all it printed.
    static string ServisIle(Action cagrilar)
    {
        StringBuilder cikti = new StringBuilder();
        Process servis = Baslat("002_NorthwindYonetici/src/bin/Debug/net48/NorthwindYonetici.exe", cikti);
        try
        {
            // Polls at most 300 times at 100 ms, about 30 seconds; if the ready line never
            // appears, the calls run anyway.
            for (int i = 0; i < 300 && !cikti.ToString().Contains("hazır"); i++)
                Thread.Sleep(100);
            cagrilar();
        }
        finally
        {
            // The newline satisfies the service's Console.ReadLine, so it closes its host and
            // exits; it is killed after 10 seconds otherwise.
            servis.StandardInput.WriteLine();
            if (!servis.WaitForExit(10000))
                servis.Kill();
            // The untimed wait also lets the asynchronous output reader finish, so the returned
            // text is complete.
            servis.WaitForExit();
        }
        return cikti.ToString();
    }

    static int Say(string metin, string aranan)
    {
        // Escaping matches the phrase literally, so the parentheses in "Durum (Status)" are not
        // read as a group.
        return Regex.Matches(metin, Regex.Escape(aranan)).Count;
    }

    [Fact]
    public void ClientAppSepetiTekTransactionIcindeOnaylar()
    {
        string cikti = ServisIle(() =>
        {
            Process istemci = Baslat("001_ClientApp/src/ClientApp/bin/Debug/net48/ClientApp.exe", new StringBuilder());
            istemci.StandardInput.WriteLine();
            istemci.StandardInput.WriteLine();
            Assert.True(istemci.WaitForExit(60000));
            Assert.Equal(0, istemci.ExitCode);
        });

        Assert.Equal(2, Say(cikti, "SepeteUrunEkle metodu çağırıldı"));
        Assert.Equal(1, Say(cikti, "SepetenUrunCikart metodu çağırıldı"));
        Assert.Equal(1, Say(cikti, "Onayla metodu çağırıldı"));
        Assert.Equal(4, Say(cikti, "Durum (Status) : Active"));
        Assert.Equal(2, Say(cikti, "TransactionCompleted Olayı tetiklendi"));
        Assert.Equal(2, Say(cikti, "Durum (Status) : Committed"));
        // All lines starting with this label are identical, meaning every call in the basket
        // shared one transaction identifier.
        Assert.Single(cikti.Split('\n').Where(satir => satir.StartsWith("Yered belirleyici")).Distinct());
    }

    [Fact]
    public void TransactionDisindakiCagriReddedilir()
    {
        string cikti = ServisIle(() =>
        {
            Siparis_Yonetim_ServisiClient istemci = new Siparis_Yonetim_ServisiClient("Siparis_Yonetim_Servisi");
            // Without an ambient transaction no identifier header is sent, so the Mandatory check
            // faults before the operation runs.
            FaultException hata = Assert.Throws<FaultException>(() => istemci.SepeteEkle(11));
            Assert.Contains("Transaction gereklidir", hata.Message);

            // Inside the scope the identifier header is added; this is the only call that reaches
            // SepeteUrunEkle, hence the count of 1.
            using (new TransactionScope())
                Assert.True(new Siparis_Yonetim_ServisiClient("Siparis_Yonetim_Servisi").SepeteEkle(11));
        });

        Assert.Equal(1, Say(cikti, "SepeteUrunEkle metodu çağırıldı"));
    }
}
