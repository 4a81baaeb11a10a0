namespace AlteTec.CirroStore.Backup.AccountServiceReference {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetPublicKey", WrapperNamespace="https://services.provider.example/cirrostore", IsWrapped=true)]
    public partial class SetPublicKeyRequestBody {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://services.provider.example/cirrostore", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string username;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://services.provider.example/cirrostore", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string publicKey;
    }
}

namespace AlteTec.CirroStore.Backup.AccountServiceReference {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="https://services.provider.example/cirrostore")]
    public partial class SetPublicKeyResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string SetPublicKeyResult;
        
        public SetPublicKeyResponseBody() {
        }
        
        public SetPublicKeyResponseBody(string SetPublicKeyResult) {
            this.SetPublicKeyResult = SetPublicKeyResult;
        }
    }
}

namespace AlteTec.CirroStore.Backup.AccountServiceReference {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="https://services.provider.example/cirrostore", ConfigurationName="AccountServiceReference.AccountServiceSoap")]
    public interface AccountServiceSoap {

        [System.ServiceModel.OperationContractAttribute(Action="https://services.provider.example/cirrostore/SetPublicKey", ReplyAction="*")]
        SetPublicKeyResponse SetPublicKey(SetPublicKeyRequest request);
    }
}
