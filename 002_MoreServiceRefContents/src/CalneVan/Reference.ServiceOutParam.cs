/*
 * Defines the data contracts for a service reply. ServiceOutParam carries a licence status, a
 * message and an integer result. ProxyInstallOutParam extends it with a restart flag and
 * certificate thumbprint collections, and LicStatus lists the licence states. Both classes
 * implement IExtensibleDataObject, so members the contract does not know are kept in ExtensionData
 * rather than dropped. Through INotifyPropertyChanged, every setter raises PropertyChanged, but
 * only when the new value counts as different. The contract names and namespaces are what the
 * serializer matches against, so they must agree with the other side's contract for data to bind.
 */
namespace CalneVan {
    using global::System.Runtime.Serialization;
    using global::System;
    
    
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="ServiceOutParam", Namespace="http://schemas.datacontract.org/2004/07/SelfServiceComman.Utilities")]
    [global::System.SerializableAttribute()]
    public partial class ServiceOutParam : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Holds members received that are not part of this contract, so they survive a round trip.
        /// NonSerialized keeps the field out of the [Serializable] formatter.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// OptionalField lets the [Serializable] formatter accept data lacking this member. The
        /// field then keeps its default: Agent_Not_Installed for LicStatus, null for Message and 0
        /// for Result.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private CalneVan.LicStatus LicStatusField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MessageField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ResultField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public CalneVan.LicStatus LicStatus {
            get {
                return this.LicStatusField;
            }
            set {
                // Value comparison: assigning the status it already holds raises no event.
                if ((this.LicStatusField.Equals(value) != true)) {
                    this.LicStatusField = value;
                    this.RaisePropertyChanged("LicStatus");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Message {
            get {
                return this.MessageField;
            }
            set {
                // Strings are compared by reference. An equal text held in a different string
                // instance still counts as a change and raises PropertyChanged.
                if ((object.ReferenceEquals(this.MessageField, value) != true)) {
                    this.MessageField = value;
                    this.RaisePropertyChanged("Message");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Result {
            get {
                return this.ResultField;
            }
            set {
                if ((this.ResultField.Equals(value) != true)) {
                    this.ResultField = value;
                    this.RaisePropertyChanged("Result");
                }
            }
        }
        
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            // The handler is copied to a local first, so an unsubscribe on another thread between
            // the null check and the call cannot make the call hit null.
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="ProxyInstallOutParam", Namespace="http://schemas.datacontract.org/2004/07/SelfServiceComman.Utilities")]
    [global::System.SerializableAttribute()]
    public partial class ProxyInstallOutParam : CalneVan.ServiceOutParam {
        
        /// <summary>
        /// The class does not relist IExtensibleDataObject. Interface calls from the serializer
        /// therefore reach the base ExtensionData, and this hiding property and its field are used
        /// only through a ProxyInstallOutParam-typed reference.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsRegRequiredServiceRestartField;
        
        /// <summary>
        /// The setter compares references, so adding or removing entries in an existing dictionary
        /// or list raises no PropertyChanged. Only assigning a different instance does.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private global::System.Collections.Generic.Dictionary<string, string> LocalRootRequiredCertThumbprintField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private global::System.Collections.Generic.List<string> NotInLocalRootCertThumbprintsField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public new global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsRegRequiredServiceRestart {
            get {
                return this.IsRegRequiredServiceRestartField;
            }
            set {
                // RaisePropertyChanged is the protected base method, so subscribers to the base
                // PropertyChanged event see this property's changes.
                if ((this.IsRegRequiredServiceRestartField.Equals(value) != true)) {
                    this.IsRegRequiredServiceRestartField = value;
                    this.RaisePropertyChanged("IsRegRequiredServiceRestart");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Collections.Generic.Dictionary<string, string> LocalRootRequiredCertThumbprint {
            get {
                return this.LocalRootRequiredCertThumbprintField;
            }
            set {
                if ((object.ReferenceEquals(this.LocalRootRequiredCertThumbprintField, value) != true)) {
                    this.LocalRootRequiredCertThumbprintField = value;
                    this.RaisePropertyChanged("LocalRootRequiredCertThumbprint");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Collections.Generic.List<string> NotInLocalRootCertThumbprints {
            get {
                return this.NotInLocalRootCertThumbprintsField;
            }
            set {
                if ((object.ReferenceEquals(this.NotInLocalRootCertThumbprintsField, value) != true)) {
                    this.NotInLocalRootCertThumbprintsField = value;
                    this.RaisePropertyChanged("NotInLocalRootCertThumbprints");
                }
            }
        }
    }
}
namespace CalneVan {
    
    
    /// <summary>
    /// The DataContractSerializer writes these members by name, so renaming one changes what goes
    /// over the wire, while the numbers matter only in process. A ServiceOutParam whose LicStatus
    /// was never set holds 0, which reads as Agent_Not_Installed.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="LicStatus", Namespace="http://schemas.datacontract.org/2004/07/SelfServiceComman.Contracts.Admin")]
    public enum LicStatus : int {
        
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Agent_Not_Installed = 0,
        
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Trial = 1,
        
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Licensed = 2,
        
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Expired = 3,
        
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        License_Not_Configured = 4,
    }
}
