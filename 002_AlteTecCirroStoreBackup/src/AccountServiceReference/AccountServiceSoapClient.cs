namespace AlteTec.CirroStore.Backup.AccountServiceReference {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class SetPublicKeyRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="SetPublicKey", Namespace="https://services.provider.example/cirrostore", Order=0)]
        public AlteTec.CirroStore.Backup.AccountServiceReference.SetPublicKeyRequestBody Body;
        
        public SetPublicKeyRequest() {
        }
        
        public SetPublicKeyRequest(AlteTec.CirroStore.Backup.AccountServiceReference.SetPublicKeyRequestBody Body) {
            this.Body = Body;
        }
    }
}

namespace AlteTec.CirroStore.Backup.AccountServiceReference {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class SetPublicKeyResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="SetPublicKeyResponse", Namespace="https://services.provider.example/cirrostore", Order=0)]
        public AlteTec.CirroStore.Backup.AccountServiceReference.SetPublicKeyResponseBody Body;
        
        public SetPublicKeyResponse() {
        }
        
        public SetPublicKeyResponse(AlteTec.CirroStore.Backup.AccountServiceReference.SetPublicKeyResponseBody Body) {
            this.Body = Body;
        }
    }
}

namespace AlteTec.CirroStore.Backup.AccountServiceReference {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class AccountServiceSoapClient : System.ServiceModel.ClientBase<AlteTec.CirroStore.Backup.AccountServiceReference.AccountServiceSoap>, AlteTec.CirroStore.Backup.AccountServiceReference.AccountServiceSoap {
        
        public AccountServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AlteTec.CirroStore.Backup.AccountServiceReference.SetPublicKeyResponse AlteTec.CirroStore.Backup.AccountServiceReference.AccountServiceSoap.SetPublicKey(AlteTec.CirroStore.Backup.AccountServiceReference.SetPublicKeyRequest request) {
            return base.Channel.SetPublicKey(request);
        }
        
        public string SetPublicKey(string username, string publicKey) {
            AlteTec.CirroStore.Backup.AccountServiceReference.SetPublicKeyRequest inValue = new AlteTec.CirroStore.Backup.AccountServiceReference.SetPublicKeyRequest();
            inValue.Body = new AlteTec.CirroStore.Backup.AccountServiceReference.SetPublicKeyRequestBody();
            inValue.Body.username = username;
            inValue.Body.publicKey = publicKey;
            AlteTec.CirroStore.Backup.AccountServiceReference.SetPublicKeyResponse retVal = ((AlteTec.CirroStore.Backup.AccountServiceReference.AccountServiceSoap)(this)).SetPublicKey(inValue);
            return retVal.Body.SetPublicKeyResult;
        }
    }
}
