namespace VelbeRa.ServiceReference1 {
    using System.Diagnostics;
    using System.ServiceModel;
    using System.ComponentModel;
    using System;
    using System.Runtime.Serialization;
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="TradeResults", Namespace="http://signalfeed.example/Signals")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public class TradeResults : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        [System.NonSerialized()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private System.DateTime HLDateField;
        
        private System.DateTime DisplayDateField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string marketField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string genMarketsField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string typeField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string tickValField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string pmtValField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string nrtValField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string exitValField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string deciField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string corrValsField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string marginField;
        
        private int bStocksField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string t03sigField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string dayBuyField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string daySellField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string blueLineField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string insideBarBField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string insideBarSField;
        
        private System.Nullable<double> trueHField;
        
        private System.Nullable<double> trueLField;
        
        private System.Nullable<double> entryField;
        
        private System.Nullable<double> stopField;
        
        private System.Nullable<double> targetField;
        
        private System.Nullable<int> corrField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string dailyBuyTypeField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string dailySellTypeField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string insideBarBuyTypeField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string insideBarSellTypeField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string mainTypeField;
        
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
        public string market {
            get {
                return this.marketField;
            }
            set {
                if ((object.ReferenceEquals(this.marketField, value) != true)) {
                    this.marketField = value;
                    this.RaisePropertyChanged("market");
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
        public string t03sig {
            get {
                return this.t03sigField;
            }
            set {
                if ((object.ReferenceEquals(this.t03sigField, value) != true)) {
                    this.t03sigField = value;
                    this.RaisePropertyChanged("t03sig");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=14)]
        public string dayBuy {
            get {
                return this.dayBuyField;
            }
            set {
                if ((object.ReferenceEquals(this.dayBuyField, value) != true)) {
                    this.dayBuyField = value;
                    this.RaisePropertyChanged("dayBuy");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=15)]
        public string daySell {
            get {
                return this.daySellField;
            }
            set {
                if ((object.ReferenceEquals(this.daySellField, value) != true)) {
                    this.daySellField = value;
                    this.RaisePropertyChanged("daySell");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=16)]
        public string blueLine {
            get {
                return this.blueLineField;
            }
            set {
                if ((object.ReferenceEquals(this.blueLineField, value) != true)) {
                    this.blueLineField = value;
                    this.RaisePropertyChanged("blueLine");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=17)]
        public string insideBarB {
            get {
                return this.insideBarBField;
            }
            set {
                if ((object.ReferenceEquals(this.insideBarBField, value) != true)) {
                    this.insideBarBField = value;
                    this.RaisePropertyChanged("insideBarB");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=18)]
        public string insideBarS {
            get {
                return this.insideBarSField;
            }
            set {
                if ((object.ReferenceEquals(this.insideBarSField, value) != true)) {
                    this.insideBarSField = value;
                    this.RaisePropertyChanged("insideBarS");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=19)]
        public System.Nullable<double> trueH {
            get {
                return this.trueHField;
            }
            set {
                if ((this.trueHField.Equals(value) != true)) {
                    this.trueHField = value;
                    this.RaisePropertyChanged("trueH");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=20)]
        public System.Nullable<double> trueL {
            get {
                return this.trueLField;
            }
            set {
                if ((this.trueLField.Equals(value) != true)) {
                    this.trueLField = value;
                    this.RaisePropertyChanged("trueL");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=21)]
        public System.Nullable<double> entry {
            get {
                return this.entryField;
            }
            set {
                if ((this.entryField.Equals(value) != true)) {
                    this.entryField = value;
                    this.RaisePropertyChanged("entry");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=22)]
        public System.Nullable<double> stop {
            get {
                return this.stopField;
            }
            set {
                if ((this.stopField.Equals(value) != true)) {
                    this.stopField = value;
                    this.RaisePropertyChanged("stop");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=23)]
        public System.Nullable<double> target {
            get {
                return this.targetField;
            }
            set {
                if ((this.targetField.Equals(value) != true)) {
                    this.targetField = value;
                    this.RaisePropertyChanged("target");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=24)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=25)]
        public string dailyBuyType {
            get {
                return this.dailyBuyTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.dailyBuyTypeField, value) != true)) {
                    this.dailyBuyTypeField = value;
                    this.RaisePropertyChanged("dailyBuyType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=26)]
        public string dailySellType {
            get {
                return this.dailySellTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.dailySellTypeField, value) != true)) {
                    this.dailySellTypeField = value;
                    this.RaisePropertyChanged("dailySellType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=27)]
        public string insideBarBuyType {
            get {
                return this.insideBarBuyTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.insideBarBuyTypeField, value) != true)) {
                    this.insideBarBuyTypeField = value;
                    this.RaisePropertyChanged("insideBarBuyType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=28)]
        public string insideBarSellType {
            get {
                return this.insideBarSellTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.insideBarSellTypeField, value) != true)) {
                    this.insideBarSellTypeField = value;
                    this.RaisePropertyChanged("insideBarSellType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=29)]
        public string mainType {
            get {
                return this.mainTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.mainTypeField, value) != true)) {
                    this.mainTypeField = value;
                    this.RaisePropertyChanged("mainType");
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
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetCurrentTradesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetCurrentTrades", Namespace="http://signalfeed.example/Signals", Order=0)]
        public VelbeRa.ServiceReference1.GetCurrentTradesRequestBody Body;
        
        public GetCurrentTradesRequest() {
        }
        
        public GetCurrentTradesRequest(VelbeRa.ServiceReference1.GetCurrentTradesRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetHistoricalTradesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetHistoricalTrades", Namespace="http://signalfeed.example/Signals", Order=0)]
        public VelbeRa.ServiceReference1.GetHistoricalTradesRequestBody Body;
        
        public GetHistoricalTradesRequest() {
        }
        
        public GetHistoricalTradesRequest(VelbeRa.ServiceReference1.GetHistoricalTradesRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetHistoricalTradesResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetHistoricalTradesResponse", Namespace="http://signalfeed.example/Signals", Order=0)]
        public VelbeRa.ServiceReference1.GetHistoricalTradesResponseBody Body;
        
        public GetHistoricalTradesResponse() {
        }
        
        public GetHistoricalTradesResponse(VelbeRa.ServiceReference1.GetHistoricalTradesResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetBlueLineTradesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetBlueLineTrades", Namespace="http://signalfeed.example/Signals", Order=0)]
        public VelbeRa.ServiceReference1.GetBlueLineTradesRequestBody Body;
        
        public GetBlueLineTradesRequest() {
        }
        
        public GetBlueLineTradesRequest(VelbeRa.ServiceReference1.GetBlueLineTradesRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://signalfeed.example/Signals")]
    public class GetBlueLineTradesRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public System.DateTime Date;
        
        public GetBlueLineTradesRequestBody() {
        }
        
        public GetBlueLineTradesRequestBody(System.DateTime Date) {
            this.Date = Date;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://signalfeed.example/Signals")]
    public class GetBlueLineTradesResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public VelbeRa.ServiceReference1.ArrayOfGetBlueLineTradesResult GetBlueLineTradesResult;
        
        public GetBlueLineTradesResponseBody() {
        }
        
        public GetBlueLineTradesResponseBody(VelbeRa.ServiceReference1.ArrayOfGetBlueLineTradesResult GetBlueLineTradesResult) {
            this.GetBlueLineTradesResult = GetBlueLineTradesResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class GetTradeDateOnlyRequestBody {
        
        public GetTradeDateOnlyRequestBody() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetTradeDateOnlyResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetTradeDateOnlyResponse", Namespace="http://signalfeed.example/Signals", Order=0)]
        public VelbeRa.ServiceReference1.GetTradeDateOnlyResponseBody Body;
        
        public GetTradeDateOnlyResponse() {
        }
        
        public GetTradeDateOnlyResponse(VelbeRa.ServiceReference1.GetTradeDateOnlyResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetCorrMarketsRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetCorrMarkets", Namespace="http://signalfeed.example/Signals", Order=0)]
        public VelbeRa.ServiceReference1.GetCorrMarketsRequestBody Body;
        
        public GetCorrMarketsRequest() {
        }
        
        public GetCorrMarketsRequest(VelbeRa.ServiceReference1.GetCorrMarketsRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://signalfeed.example/Signals")]
    public class GetCorrMarketsResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public VelbeRa.ServiceReference1.ArrayOfDc_GetCorrMarketsResult GetCorrMarketsResult;
        
        public GetCorrMarketsResponseBody() {
        }
        
        public GetCorrMarketsResponseBody(VelbeRa.ServiceReference1.ArrayOfDc_GetCorrMarketsResult GetCorrMarketsResult) {
            this.GetCorrMarketsResult = GetCorrMarketsResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class GetDCTradesRequestBody {
        
        public GetDCTradesRequestBody() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetDCTradesResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetDCTradesResponse", Namespace="http://signalfeed.example/Signals", Order=0)]
        public VelbeRa.ServiceReference1.GetDCTradesResponseBody Body;
        
        public GetDCTradesResponse() {
        }
        
        public GetDCTradesResponse(VelbeRa.ServiceReference1.GetDCTradesResponseBody Body) {
            this.Body = Body;
        }
    }
}
