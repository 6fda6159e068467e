using System;
using System.Linq;
using System.Text;
using System.ServiceModel;
using System.Transactions;

namespace NorthwindYonetici
{
    // AutoComplete'in False ve True olma durumlarını test edebilmek içi
    // iki farklı metod kullandık. 
    // SepeteEkle ve SepettenCikar metodları false, Onayla metodu ise true olarak
    // kullanılıyor.
    
    // TransactionIsolationLevel parametresi, Service içerisinde Transaction içi 
    // gerçekleştirilen operasyonların bütünlük seviyelerini kontrol eder.
    // InstanceContextMode Enum'u ile Session bazlı bir İnstance yönetimi 
    // gerektiğini belirttik.
    [ServiceBehavior(
        TransactionIsolationLevel = System.Transactions.IsolationLevel.Serializable,// En çok Lock konulabilen IsolationLevel seviyesidir. PhantomRead'lerin önüne geçer
        TransactionTimeout = "00:02:00",// Kapsayıcı Transaction için gerekli timeout miktarı
        InstanceContextMode = InstanceContextMode.PerSession)]  
    public class SiparisYonetici : ISiparisYonetici
    {

                 #region ISiparisYonetici Members


        /// <summary>
        /// Builds the log text shared by every operation and by the completion handler.
        /// </summary>
        private string TransactionInfo(Transaction trx, string mesaj)
        {
            StringBuilder info = new StringBuilder();
            info.AppendLine(mesaj);
            info.AppendLine("Güncel Transaction Bilgileri");
            info.Append("Oluşturulma zamanı (Creation Time): ");
            info.AppendLine(trx.TransactionInformation.CreationTime.ToLongTimeString());
            info.Append("Dağıtık GUID (Distributed GUID): ");
            // This is Guid.Empty while the transaction has not been promoted to a distributed one.
            info.AppendLine(trx.TransactionInformation.DistributedIdentifier.ToString());
            info.Append("Yered belirleyici (Local Identifier) : ");
            info.AppendLine(trx.TransactionInformation.LocalIdentifier);
            info.Append("Durum (Status) : ");
            info.AppendLine(trx.TransactionInformation.Status.ToString());
            info.AppendLine();
            return info.ToString();
        }
       
            // [TransactionFlow(TransactionFlowOption.Mandatory)] ile
            // işaretlenen OperationContract metodlar mutlaka client' tan gelen 
            // bir Transaction kullanırlar. Gelen Transaction null ise Exception fırlatılır

        [TransactionFlow(TransactionFlowOption.Mandatory)]
        [OperationBehavior(
            TransactionAutoComplete = false, // True yaptığımızda Autocomplete, False yaptığımızda ise Done ile benzer işlerin yapılabileceğini görebiliriz.
            TransactionScopeRequired = true // Servis metodu çalışması, bir Transaction kapsamında olsun mu? Yani kendisine gelen ve ya kendi yarattığı bir Transaction üzerinde mi işlem yapsın?
            )]
        public bool SepeteUrunEkle(int urunNumarasi)
        {
            // Subscribes again on every call, so a transaction that spans several SepeteEkle calls
            // runs this handler once per call when it completes; other operations add no handler.
            Transaction.Current.TransactionCompleted += new TransactionCompletedEventHandler(Current_TransactionCompleted);
            Console.WriteLine(TransactionInfo(Transaction.Current, "SepeteUrunEkle metodu çağırıldı"));
            return true;
        }

        /// <summary>
        /// Runs when the transaction commits, aborts or times out, which may be after the call has
        /// returned and on another thread; the Status line shows which outcome occurred.
        /// </summary>
        void Current_TransactionCompleted(object sender, TransactionEventArgs e)
        {
            Console.WriteLine(TransactionInfo(e.Transaction, "TransactionCompleted Olayı tetiklendi"));
        }

        [TransactionFlow(TransactionFlowOption.Mandatory)]
        [OperationBehavior(
            TransactionAutoComplete = false, 
            TransactionScopeRequired = true)]
        public bool SepettenUrunCikart(int urunNumarais)
        {
            // TransactionAutoComplete is false and the method never calls SetTransactionComplete,
            // so the flowed transaction is left uncommitted until a later operation completes it.
            Console.WriteLine(
                TransactionInfo(Transaction.Current, "SepetenUrunCikart metodu çağırıldı"));
            return true;
        }

        [TransactionFlow(TransactionFlowOption.Mandatory)]
        [OperationBehavior(
            TransactionAutoComplete=true,
            TransactionScopeRequired=true)]        
        public bool Onayla()
        {            
            // With TransactionAutoComplete true the scope votes to complete when this method
            // returns without an exception, and since the contract marks it IsTerminating the
            // session closes after the reply.
            Console.WriteLine(
                TransactionInfo(Transaction.Current, "Onayla metodu çağırıldı"));
            return true;
        }

        #endregion
    }
}
