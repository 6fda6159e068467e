[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
public class Siparis_Yonetim_ServisiClient : System.ServiceModel.ClientBase<Siparis_Yonetim_Servisi>, Siparis_Yonetim_Servisi {
    
    public Siparis_Yonetim_ServisiClient() {
    }
    
    public Siparis_Yonetim_ServisiClient(string endpointConfigurationName) : 
            base(endpointConfigurationName) {
    }
    
    public Siparis_Yonetim_ServisiClient(string endpointConfigurationName, string remoteAddress) : 
            base(endpointConfigurationName, remoteAddress) {
    }
    
    public Siparis_Yonetim_ServisiClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(endpointConfigurationName, remoteAddress) {
    }
    
    public Siparis_Yonetim_ServisiClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(binding, remoteAddress) {
    }
    
    public bool SepeteEkle(int urunNumarasi) {
        return base.Channel.SepeteEkle(urunNumarasi);
    }
    
    public bool SepettenCikar(int urunNumarais) {
        return base.Channel.SepettenCikar(urunNumarais);
    }
    
    public bool SepetiOnayla() {
        return base.Channel.SepetiOnayla();
    }
}

[System.ServiceModel.ServiceContractAttribute(Namespace="http://www.siparis.example/2007/23/6/SiparisYonetimServisi", ConfigurationName="Siparis_Yonetim_Servisi", SessionMode=System.ServiceModel.SessionMode.Required)]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
public interface Siparis_Yonetim_Servisi {
    
    [System.ServiceModel.OperationContractAttribute(Action="http://www.siparis.example/2007/23/6/SiparisYonetimServisi/Siparis_Yonetim_Servisi/Sepe" +
        "teEkle", ReplyAction="http://www.siparis.example/2007/23/6/SiparisYonetimServisi/Siparis_Yonetim_Servisi/Sepe" +
        "teEkleResponse")]
    [System.ServiceModel.TransactionFlowAttribute(System.ServiceModel.TransactionFlowOption.Mandatory)]
    bool SepeteEkle(int urunNumarasi);
    
    [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://www.siparis.example/2007/23/6/SiparisYonetimServisi/Siparis_Yonetim_Servisi/Sepe" +
        "ttenCikar", ReplyAction="http://www.siparis.example/2007/23/6/SiparisYonetimServisi/Siparis_Yonetim_Servisi/Sepe" +
        "ttenCikarResponse")]
    [System.ServiceModel.TransactionFlowAttribute(System.ServiceModel.TransactionFlowOption.Mandatory)]
    bool SepettenCikar(int urunNumarais);
    
    [System.ServiceModel.OperationContractAttribute(IsTerminating=true, IsInitiating=false, Action="http://www.siparis.example/2007/23/6/SiparisYonetimServisi/Siparis_Yonetim_Servisi/Sepe" +
        "tiOnayla", ReplyAction="http://www.siparis.example/2007/23/6/SiparisYonetimServisi/Siparis_Yonetim_Servisi/Sepe" +
        "tiOnaylaResponse")]
    [System.ServiceModel.TransactionFlowAttribute(System.ServiceModel.TransactionFlowOption.Mandatory)]
    bool SepetiOnayla();
}
