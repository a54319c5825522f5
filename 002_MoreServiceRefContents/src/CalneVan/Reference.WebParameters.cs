/*
 * Defines three data contracts. WebParameters carries a list of Product entries plus an
 * IsOpenExplorer flag. Product pairs a Type string with an Update flag. CreateShortcutsOutParam
 * extends ServiceOutParam with four flags: ADURDisplayed, ADURIconCreated, SyncAgentDisplayed and
 * SyncAgentIconCreated. WebParameters and Product each keep their own unknown-member store and
 * their own PropertyChanged event. CreateShortcutsOutParam declares no event and reports through
 * the one it inherits. Its contract namespace differs from the one ServiceOutParam uses, and the
 * serializer matches each type by its own contract name and namespace.
 */
namespace CalneVan {
    using global::System.Runtime.Serialization;
    using global::System;
    
    
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="WebParameters", Namespace="http://schemas.datacontract.org/2004/07/SelfServiceComman.Contracts")]
    [global::System.SerializableAttribute()]
    public partial class WebParameters : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Keeps members received that WebParameters does not define, so they are not lost on a
        /// round trip. The field is excluded from [Serializable] formatting.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// Absent from the incoming data, this stays null rather than becoming an empty list, so
        /// readers of GetProducts must allow for null.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private global::System.Collections.Generic.List<CalneVan.Product> GetProductsField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsOpenExplorerField;
        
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
        public global::System.Collections.Generic.List<CalneVan.Product> GetProducts {
            get {
                return this.GetProductsField;
            }
            set {
                // Reference comparison: adding or removing products in the same list raises no
                // event. Only assigning another list instance, or null, does.
                if ((object.ReferenceEquals(this.GetProductsField, value) != true)) {
                    this.GetProductsField = value;
                    this.RaisePropertyChanged("GetProducts");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsOpenExplorer {
            get {
                return this.IsOpenExplorerField;
            }
            set {
                // The bool is compared by value, so setting the flag it already has raises
                // nothing.
                if ((this.IsOpenExplorerField.Equals(value) != true)) {
                    this.IsOpenExplorerField = value;
                    this.RaisePropertyChanged("IsOpenExplorer");
                }
            }
        }
        
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            // The local copy guards against the event becoming null between the check and the call
            // when a handler is removed on another thread.
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="Product", Namespace="http://schemas.datacontract.org/2004/07/SelfServiceComman.Contracts")]
    [global::System.SerializableAttribute()]
    public partial class Product : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Product has its own extension data store and event, independent of the WebParameters
        /// that holds it in a list.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TypeField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool UpdateField;
        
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
        public string Type {
            get {
                return this.TypeField;
            }
            set {
                // Compared by reference, so assigning an equal string held in a different instance
                // still raises PropertyChanged for Type.
                if ((object.ReferenceEquals(this.TypeField, value) != true)) {
                    this.TypeField = value;
                    this.RaisePropertyChanged("Type");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Update {
            get {
                return this.UpdateField;
            }
            set {
                if ((this.UpdateField.Equals(value) != true)) {
                    this.UpdateField = value;
                    this.RaisePropertyChanged("Update");
                }
            }
        }
        
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="CreateShortcutsOutParam", Namespace="http://schemas.datacontract.org/2004/07/CalneVan.Utilities")]
    [global::System.SerializableAttribute()]
    public partial class CreateShortcutsOutParam : CalneVan.ServiceOutParam {
        
        /// <summary>
        /// The class does not relist IExtensibleDataObject. The serializer's interface calls
        /// therefore reach the base ExtensionData, and this hiding property is used only through a
        /// CreateShortcutsOutParam-typed reference.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// Like the other three flags, this defaults to false when the member is missing from the
        /// received data.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ADURDisplayedField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ADURIconCreatedField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool SyncAgentDisplayedField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool SyncAgentIconCreatedField;
        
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
        public bool ADURDisplayed {
            get {
                return this.ADURDisplayedField;
            }
            set {
                // With no event declared here, the inherited protected RaisePropertyChanged
                // notifies subscribers of the base PropertyChanged event. A handler attached
                // through a ServiceOutParam reference sees these changes too.
                if ((this.ADURDisplayedField.Equals(value) != true)) {
                    this.ADURDisplayedField = value;
                    this.RaisePropertyChanged("ADURDisplayed");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool ADURIconCreated {
            get {
                return this.ADURIconCreatedField;
            }
            set {
                if ((this.ADURIconCreatedField.Equals(value) != true)) {
                    this.ADURIconCreatedField = value;
                    this.RaisePropertyChanged("ADURIconCreated");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool SyncAgentDisplayed {
            get {
                return this.SyncAgentDisplayedField;
            }
            set {
                if ((this.SyncAgentDisplayedField.Equals(value) != true)) {
                    this.SyncAgentDisplayedField = value;
                    this.RaisePropertyChanged("SyncAgentDisplayed");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool SyncAgentIconCreated {
            get {
                return this.SyncAgentIconCreatedField;
            }
            set {
                // As with every setter here, the event fires only when the flag actually changes
                // value.
                if ((this.SyncAgentIconCreatedField.Equals(value) != true)) {
                    this.SyncAgentIconCreatedField = value;
                    this.RaisePropertyChanged("SyncAgentIconCreated");
                }
            }
        }
    }
}
