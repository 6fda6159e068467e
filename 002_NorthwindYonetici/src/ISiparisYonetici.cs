using System.ServiceModel;

namespace NorthwindYonetici
{   
    // Sipariş Yönetimi için bir interface hazırlıyoruz.
    // SessionMode Required yaparak WCF tarafından kanal üzerindeki oturumların korunmasını 
    // sağlama vurguluyoruz.
    // SessionMode'un diğer seçenekleri ise 
    // SessionMode.Allowed (Default değerdir) ve SessionMode.NotAllowed şeklindedir.

    [ServiceContract(
        Name = "Siparis_Yonetim_Servisi",
        Namespace = "http://www.siparis.example/2007/23/6/SiparisYonetimServisi",
        SessionMode=SessionMode.Required)]
    public interface ISiparisYonetici
    {
        // Örnek olarak SepeteUrunEkle metodunun IsInitiating özelliği true olarak set
        // edilmiştir. 
        [OperationContract(
            Name = "SepeteEkle",
            IsInitiating = true)]
        
        bool SepeteUrunEkle(int urunNumarasi);
        // Örnek olarak SepettenUrunCikart metodunun IsInitiating özelliği false olarak set
        // edilmiştir. 
        [OperationContract(
            Name = "SepettenCikar",
            IsInitiating = false)]
        bool SepettenUrunCikart(int urunNumarais);

        // IsInitiating false, IsTerminating true olarak kullanılmıştır
        [OperationContract(
            Name = "SepetiOnayla",
            IsInitiating = false,
            IsTerminating = true)]
        bool Onayla(); 
    }
}   
