namespace VelbeRa.ServiceReference1 {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetDCTradesResult", Namespace="http://services.signals.example/Dc")]
    [System.SerializableAttribute()]
    public class GetDCTradesResult : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private System.DateTime HLDateField;
        
        private System.DateTime DisplayDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MarketField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string genMarketsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string type2Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string tickValField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string pmtValField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string nrtValField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string exitValField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string decimalsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string corrValsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string marginField;
        
        private byte bStocksField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string T03SignalField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DailyBuyField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DailySellField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string BlueLineField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string InsideBarBuyField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string InsideBarSellField;
        
        private System.Nullable<char> SL_DailyBuyField;
        
        private System.Nullable<char> SL_DailySellField;
        
        private System.Nullable<char> SL_InsidebarBuyField;
        
        private System.Nullable<char> SL_InsidebarSellField;
        
        private System.Nullable<double> TrueHighField;
        
        private System.Nullable<double> TrueLowField;
        
        private System.Nullable<double> EntryPrcField;
        
        private System.Nullable<double> StopPrcField;
        
        private System.Nullable<double> TargetPrcField;
        
        private System.Nullable<int> CorrelationField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public System.DateTime HLDate {
            get {
                return this.HLDateField;
            }
            set {
                if ((this.HLDateField.Equals(value) != true)) {
                    this.HLDateField = value;
                    this.RaisePropertyChanged("HLDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=1)]
        public System.DateTime DisplayDate {
            get {
                return this.DisplayDateField;
            }
            set {
                if ((this.DisplayDateField.Equals(value) != true)) {
                    this.DisplayDateField = value;
                    this.RaisePropertyChanged("DisplayDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string Market {
            get {
                return this.MarketField;
            }
            set {
                if ((object.ReferenceEquals(this.MarketField, value) != true)) {
                    this.MarketField = value;
                    this.RaisePropertyChanged("Market");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string genMarkets {
            get {
                return this.genMarketsField;
            }
            set {
                if ((object.ReferenceEquals(this.genMarketsField, value) != true)) {
                    this.genMarketsField = value;
                    this.RaisePropertyChanged("genMarkets");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string type2 {
            get {
                return this.type2Field;
            }
            set {
                if ((object.ReferenceEquals(this.type2Field, value) != true)) {
                    this.type2Field = value;
                    this.RaisePropertyChanged("type2");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public string tickVal {
            get {
                return this.tickValField;
            }
            set {
                if ((object.ReferenceEquals(this.tickValField, value) != true)) {
                    this.tickValField = value;
                    this.RaisePropertyChanged("tickVal");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
        public string pmtVal {
            get {
                return this.pmtValField;
            }
            set {
                if ((object.ReferenceEquals(this.pmtValField, value) != true)) {
                    this.pmtValField = value;
                    this.RaisePropertyChanged("pmtVal");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
        public string nrtVal {
            get {
                return this.nrtValField;
            }
            set {
                if ((object.ReferenceEquals(this.nrtValField, value) != true)) {
                    this.nrtValField = value;
                    this.RaisePropertyChanged("nrtVal");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=8)]
        public string exitVal {
            get {
                return this.exitValField;
            }
            set {
                if ((object.ReferenceEquals(this.exitValField, value) != true)) {
                    this.exitValField = value;
                    this.RaisePropertyChanged("exitVal");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=9)]
        public string decimals {
            get {
                return this.decimalsField;
            }
            set {
                if ((object.ReferenceEquals(this.decimalsField, value) != true)) {
                    this.decimalsField = value;
                    this.RaisePropertyChanged("decimals");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=10)]
        public string corrVals {
            get {
                return this.corrValsField;
            }
            set {
                if ((object.ReferenceEquals(this.corrValsField, value) != true)) {
                    this.corrValsField = value;
                    this.RaisePropertyChanged("corrVals");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=11)]
        public string margin {
            get {
                return this.marginField;
            }
            set {
                if ((object.ReferenceEquals(this.marginField, value) != true)) {
                    this.marginField = value;
                    this.RaisePropertyChanged("margin");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=12)]
        public byte bStocks {
            get {
                return this.bStocksField;
            }
            set {
                if ((this.bStocksField.Equals(value) != true)) {
                    this.bStocksField = value;
                    this.RaisePropertyChanged("bStocks");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=13)]
        public string T03Signal {
            get {
                return this.T03SignalField;
            }
            set {
                if ((object.ReferenceEquals(this.T03SignalField, value) != true)) {
                    this.T03SignalField = value;
                    this.RaisePropertyChanged("T03Signal");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=14)]
        public string DailyBuy {
            get {
                return this.DailyBuyField;
            }
            set {
                if ((object.ReferenceEquals(this.DailyBuyField, value) != true)) {
                    this.DailyBuyField = value;
                    this.RaisePropertyChanged("DailyBuy");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=15)]
        public string DailySell {
            get {
                return this.DailySellField;
            }
            set {
                if ((object.ReferenceEquals(this.DailySellField, value) != true)) {
                    this.DailySellField = value;
                    this.RaisePropertyChanged("DailySell");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=16)]
        public string BlueLine {
            get {
                return this.BlueLineField;
            }
            set {
                if ((object.ReferenceEquals(this.BlueLineField, value) != true)) {
                    this.BlueLineField = value;
                    this.RaisePropertyChanged("BlueLine");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=17)]
        public string InsideBarBuy {
            get {
                return this.InsideBarBuyField;
            }
            set {
                if ((object.ReferenceEquals(this.InsideBarBuyField, value) != true)) {
                    this.InsideBarBuyField = value;
                    this.RaisePropertyChanged("InsideBarBuy");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=18)]
        public string InsideBarSell {
            get {
                return this.InsideBarSellField;
            }
            set {
                if ((object.ReferenceEquals(this.InsideBarSellField, value) != true)) {
                    this.InsideBarSellField = value;
                    this.RaisePropertyChanged("InsideBarSell");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=19)]
        public System.Nullable<char> SL_DailyBuy {
            get {
                return this.SL_DailyBuyField;
            }
            set {
                if ((this.SL_DailyBuyField.Equals(value) != true)) {
                    this.SL_DailyBuyField = value;
                    this.RaisePropertyChanged("SL_DailyBuy");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=20)]
        public System.Nullable<char> SL_DailySell {
            get {
                return this.SL_DailySellField;
            }
            set {
                if ((this.SL_DailySellField.Equals(value) != true)) {
                    this.SL_DailySellField = value;
                    this.RaisePropertyChanged("SL_DailySell");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=21)]
        public System.Nullable<char> SL_InsidebarBuy {
            get {
                return this.SL_InsidebarBuyField;
            }
            set {
                if ((this.SL_InsidebarBuyField.Equals(value) != true)) {
                    this.SL_InsidebarBuyField = value;
                    this.RaisePropertyChanged("SL_InsidebarBuy");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=22)]
        public System.Nullable<char> SL_InsidebarSell {
            get {
                return this.SL_InsidebarSellField;
            }
            set {
                if ((this.SL_InsidebarSellField.Equals(value) != true)) {
                    this.SL_InsidebarSellField = value;
                    this.RaisePropertyChanged("SL_InsidebarSell");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=23)]
        public System.Nullable<double> TrueHigh {
            get {
                return this.TrueHighField;
            }
            set {
                if ((this.TrueHighField.Equals(value) != true)) {
                    this.TrueHighField = value;
                    this.RaisePropertyChanged("TrueHigh");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=24)]
        public System.Nullable<double> TrueLow {
            get {
                return this.TrueLowField;
            }
            set {
                if ((this.TrueLowField.Equals(value) != true)) {
                    this.TrueLowField = value;
                    this.RaisePropertyChanged("TrueLow");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=25)]
        public System.Nullable<double> EntryPrc {
            get {
                return this.EntryPrcField;
            }
            set {
                if ((this.EntryPrcField.Equals(value) != true)) {
                    this.EntryPrcField = value;
                    this.RaisePropertyChanged("EntryPrc");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=26)]
        public System.Nullable<double> StopPrc {
            get {
                return this.StopPrcField;
            }
            set {
                if ((this.StopPrcField.Equals(value) != true)) {
                    this.StopPrcField = value;
                    this.RaisePropertyChanged("StopPrc");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=27)]
        public System.Nullable<double> TargetPrc {
            get {
                return this.TargetPrcField;
            }
            set {
                if ((this.TargetPrcField.Equals(value) != true)) {
                    this.TargetPrcField = value;
                    this.RaisePropertyChanged("TargetPrc");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=28)]
        public System.Nullable<int> Correlation {
            get {
                return this.CorrelationField;
            }
            set {
                if ((this.CorrelationField.Equals(value) != true)) {
                    this.CorrelationField = value;
                    this.RaisePropertyChanged("Correlation");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="GmajTradeResults", Namespace="http://services.signals.example/Dc")]
    [System.SerializableAttribute()]
    public class GmajTradeResults : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private System.DateTime HLDateField;
        
        private System.DateTime DisplayDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MarketField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string genMarketsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string typeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string tickValField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string pmtValField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string nrtValField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string exitValField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string deciField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string corrValsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string marginField;
        
        private int bStocksField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string buyField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SLField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SellField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string InsideBarBuyField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string InsideBarSellField;
        
        private System.Nullable<double> TrueHighField;
        
        private System.Nullable<double> TrueLowField;
        
        private System.Nullable<double> EntryPrcField;
        
        private System.Nullable<double> StopPrcField;
        
        private System.Nullable<double> TargetPrcField;
        
        private System.Nullable<int> corrField;
        
        private System.Nullable<int> CorrelationField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public System.DateTime HLDate {
            get {
                return this.HLDateField;
            }
            set {
                if ((this.HLDateField.Equals(value) != true)) {
                    this.HLDateField = value;
                    this.RaisePropertyChanged("HLDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=1)]
        public System.DateTime DisplayDate {
            get {
                return this.DisplayDateField;
            }
            set {
                if ((this.DisplayDateField.Equals(value) != true)) {
                    this.DisplayDateField = value;
                    this.RaisePropertyChanged("DisplayDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string Market {
            get {
                return this.MarketField;
            }
            set {
                if ((object.ReferenceEquals(this.MarketField, value) != true)) {
                    this.MarketField = value;
                    this.RaisePropertyChanged("Market");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string genMarkets {
            get {
                return this.genMarketsField;
            }
            set {
                if ((object.ReferenceEquals(this.genMarketsField, value) != true)) {
                    this.genMarketsField = value;
                    this.RaisePropertyChanged("genMarkets");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string type {
            get {
                return this.typeField;
            }
            set {
                if ((object.ReferenceEquals(this.typeField, value) != true)) {
                    this.typeField = value;
                    this.RaisePropertyChanged("type");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public string tickVal {
            get {
                return this.tickValField;
            }
            set {
                if ((object.ReferenceEquals(this.tickValField, value) != true)) {
                    this.tickValField = value;
                    this.RaisePropertyChanged("tickVal");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
        public string pmtVal {
            get {
                return this.pmtValField;
            }
            set {
                if ((object.ReferenceEquals(this.pmtValField, value) != true)) {
                    this.pmtValField = value;
                    this.RaisePropertyChanged("pmtVal");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
        public string nrtVal {
            get {
                return this.nrtValField;
            }
            set {
                if ((object.ReferenceEquals(this.nrtValField, value) != true)) {
                    this.nrtValField = value;
                    this.RaisePropertyChanged("nrtVal");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=8)]
        public string exitVal {
            get {
                return this.exitValField;
            }
            set {
                if ((object.ReferenceEquals(this.exitValField, value) != true)) {
                    this.exitValField = value;
                    this.RaisePropertyChanged("exitVal");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=9)]
        public string deci {
            get {
                return this.deciField;
            }
            set {
                if ((object.ReferenceEquals(this.deciField, value) != true)) {
                    this.deciField = value;
                    this.RaisePropertyChanged("deci");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=10)]
        public string corrVals {
            get {
                return this.corrValsField;
            }
            set {
                if ((object.ReferenceEquals(this.corrValsField, value) != true)) {
                    this.corrValsField = value;
                    this.RaisePropertyChanged("corrVals");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=11)]
        public string margin {
            get {
                return this.marginField;
            }
            set {
                if ((object.ReferenceEquals(this.marginField, value) != true)) {
                    this.marginField = value;
                    this.RaisePropertyChanged("margin");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=12)]
        public int bStocks {
            get {
                return this.bStocksField;
            }
            set {
                if ((this.bStocksField.Equals(value) != true)) {
                    this.bStocksField = value;
                    this.RaisePropertyChanged("bStocks");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=13)]
        public string buy {
            get {
                return this.buyField;
            }
            set {
                if ((object.ReferenceEquals(this.buyField, value) != true)) {
                    this.buyField = value;
                    this.RaisePropertyChanged("buy");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=14)]
        public string SL {
            get {
                return this.SLField;
            }
            set {
                if ((object.ReferenceEquals(this.SLField, value) != true)) {
                    this.SLField = value;
                    this.RaisePropertyChanged("SL");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=15)]
        public string Sell {
            get {
                return this.SellField;
            }
            set {
                if ((object.ReferenceEquals(this.SellField, value) != true)) {
                    this.SellField = value;
                    this.RaisePropertyChanged("Sell");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=16)]
        public string InsideBarBuy {
            get {
                return this.InsideBarBuyField;
            }
            set {
                if ((object.ReferenceEquals(this.InsideBarBuyField, value) != true)) {
                    this.InsideBarBuyField = value;
                    this.RaisePropertyChanged("InsideBarBuy");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=17)]
        public string InsideBarSell {
            get {
                return this.InsideBarSellField;
            }
            set {
                if ((object.ReferenceEquals(this.InsideBarSellField, value) != true)) {
                    this.InsideBarSellField = value;
                    this.RaisePropertyChanged("InsideBarSell");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=18)]
        public System.Nullable<double> TrueHigh {
            get {
                return this.TrueHighField;
            }
            set {
                if ((this.TrueHighField.Equals(value) != true)) {
                    this.TrueHighField = value;
                    this.RaisePropertyChanged("TrueHigh");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=19)]
        public System.Nullable<double> TrueLow {
            get {
                return this.TrueLowField;
            }
            set {
                if ((this.TrueLowField.Equals(value) != true)) {
                    this.TrueLowField = value;
                    this.RaisePropertyChanged("TrueLow");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=20)]
        public System.Nullable<double> EntryPrc {
            get {
                return this.EntryPrcField;
            }
            set {
                if ((this.EntryPrcField.Equals(value) != true)) {
                    this.EntryPrcField = value;
                    this.RaisePropertyChanged("EntryPrc");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=21)]
        public System.Nullable<double> StopPrc {
            get {
                return this.StopPrcField;
            }
            set {
                if ((this.StopPrcField.Equals(value) != true)) {
                    this.StopPrcField = value;
                    this.RaisePropertyChanged("StopPrc");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=22)]
        public System.Nullable<double> TargetPrc {
            get {
                return this.TargetPrcField;
            }
            set {
                if ((this.TargetPrcField.Equals(value) != true)) {
                    this.TargetPrcField = value;
                    this.RaisePropertyChanged("TargetPrc");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=23)]
        public System.Nullable<int> corr {
            get {
                return this.corrField;
            }
            set {
                if ((this.corrField.Equals(value) != true)) {
                    this.corrField = value;
                    this.RaisePropertyChanged("corr");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=24)]
        public System.Nullable<int> Correlation {
            get {
                return this.CorrelationField;
            }
            set {
                if ((this.CorrelationField.Equals(value) != true)) {
                    this.CorrelationField = value;
                    this.RaisePropertyChanged("Correlation");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
