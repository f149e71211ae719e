// The parts of the generated proxy that were missing: the request and response wrappers, the
// result collections and the Completed event arguments of the service's operations.
namespace VelbeRa.ServiceReference1 {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://signalfeed.example/Signals")]
    public class GetCurrentTradesRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public System.DateTime FromDate;
        
        public GetCurrentTradesRequestBody() {
        }
        
        public GetCurrentTradesRequestBody(System.DateTime FromDate) {
            this.FromDate = FromDate;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetCurrentTradesResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetCurrentTradesResponse", Namespace="http://signalfeed.example/Signals", Order=0)]
        public VelbeRa.ServiceReference1.GetCurrentTradesResponseBody Body;
        
        public GetCurrentTradesResponse() {
        }
        
        public GetCurrentTradesResponse(VelbeRa.ServiceReference1.GetCurrentTradesResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://signalfeed.example/Signals")]
    public class GetCurrentTradesResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public VelbeRa.ServiceReference1.ArrayOfDc_GetCurrentTradesResult GetCurrentTradesResult;
        
        public GetCurrentTradesResponseBody() {
        }
        
        public GetCurrentTradesResponseBody(VelbeRa.ServiceReference1.ArrayOfDc_GetCurrentTradesResult GetCurrentTradesResult) {
            this.GetCurrentTradesResult = GetCurrentTradesResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class GetHistoricalTradesRequestBody {
        
        public GetHistoricalTradesRequestBody() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://signalfeed.example/Signals")]
    public class GetHistoricalTradesResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public VelbeRa.ServiceReference1.ArrayOfDc_getHistoryResult GetHistoricalTradesResult;
        
        public GetHistoricalTradesResponseBody() {
        }
        
        public GetHistoricalTradesResponseBody(VelbeRa.ServiceReference1.ArrayOfDc_getHistoryResult GetHistoricalTradesResult) {
            this.GetHistoricalTradesResult = GetHistoricalTradesResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetBlueLineTradesResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetBlueLineTradesResponse", Namespace="http://signalfeed.example/Signals", Order=0)]
        public VelbeRa.ServiceReference1.GetBlueLineTradesResponseBody Body;
        
        public GetBlueLineTradesResponse() {
        }
        
        public GetBlueLineTradesResponse(VelbeRa.ServiceReference1.GetBlueLineTradesResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetTradeDateOnlyRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetTradeDateOnly", Namespace="http://signalfeed.example/Signals", Order=0)]
        public VelbeRa.ServiceReference1.GetTradeDateOnlyRequestBody Body;
        
        public GetTradeDateOnlyRequest() {
        }
        
        public GetTradeDateOnlyRequest(VelbeRa.ServiceReference1.GetTradeDateOnlyRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://signalfeed.example/Signals")]
    public class GetTradeDateOnlyResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public VelbeRa.ServiceReference1.dc_GetTradeDateResult1 GetTradeDateOnlyResult;
        
        public GetTradeDateOnlyResponseBody() {
        }
        
        public GetTradeDateOnlyResponseBody(VelbeRa.ServiceReference1.dc_GetTradeDateResult1 GetTradeDateOnlyResult) {
            this.GetTradeDateOnlyResult = GetTradeDateOnlyResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://signalfeed.example/Signals")]
    public class GetCorrMarketsRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public System.DateTime Date;
        
        public GetCorrMarketsRequestBody() {
        }
        
        public GetCorrMarketsRequestBody(System.DateTime Date) {
            this.Date = Date;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetCorrMarketsResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetCorrMarketsResponse", Namespace="http://signalfeed.example/Signals", Order=0)]
        public VelbeRa.ServiceReference1.GetCorrMarketsResponseBody Body;
        
        public GetCorrMarketsResponse() {
        }
        
        public GetCorrMarketsResponse(VelbeRa.ServiceReference1.GetCorrMarketsResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetDCTradesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetDCTrades", Namespace="http://signalfeed.example/Signals", Order=0)]
        public VelbeRa.ServiceReference1.GetDCTradesRequestBody Body;
        
        public GetDCTradesRequest() {
        }
        
        public GetDCTradesRequest(VelbeRa.ServiceReference1.GetDCTradesRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://signalfeed.example/Signals")]
    public class GetDCTradesResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public VelbeRa.ServiceReference1.GetDCTradesResult[] GetDCTradesResult;
        
        public GetDCTradesResponseBody() {
        }
        
        public GetDCTradesResponseBody(VelbeRa.ServiceReference1.GetDCTradesResult[] GetDCTradesResult) {
            this.GetDCTradesResult = GetDCTradesResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetDCGmajTradesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetDCGmajTrades", Namespace="http://signalfeed.example/Signals", Order=0)]
        public VelbeRa.ServiceReference1.GetDCGmajTradesRequestBody Body;
        
        public GetDCGmajTradesRequest() {
        }
        
        public GetDCGmajTradesRequest(VelbeRa.ServiceReference1.GetDCGmajTradesRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class GetDCGmajTradesRequestBody {
        
        public GetDCGmajTradesRequestBody() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetDCGmajTradesResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetDCGmajTradesResponse", Namespace="http://signalfeed.example/Signals", Order=0)]
        public VelbeRa.ServiceReference1.GetDCGmajTradesResponseBody Body;
        
        public GetDCGmajTradesResponse() {
        }
        
        public GetDCGmajTradesResponse(VelbeRa.ServiceReference1.GetDCGmajTradesResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://signalfeed.example/Signals")]
    public class GetDCGmajTradesResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public VelbeRa.ServiceReference1.GmajTradeResults[] GetDCGmajTradesResult;
        
        public GetDCGmajTradesResponseBody() {
        }
        
        public GetDCGmajTradesResponseBody(VelbeRa.ServiceReference1.GmajTradeResults[] GetDCGmajTradesResult) {
            this.GetDCGmajTradesResult = GetDCGmajTradesResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetDCTradesAllRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetDCTradesAll", Namespace="http://signalfeed.example/Signals", Order=0)]
        public VelbeRa.ServiceReference1.GetDCTradesAllRequestBody Body;
        
        public GetDCTradesAllRequest() {
        }
        
        public GetDCTradesAllRequest(VelbeRa.ServiceReference1.GetDCTradesAllRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class GetDCTradesAllRequestBody {
        
        public GetDCTradesAllRequestBody() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetDCTradesAllResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetDCTradesAllResponse", Namespace="http://signalfeed.example/Signals", Order=0)]
        public VelbeRa.ServiceReference1.GetDCTradesAllResponseBody Body;
        
        public GetDCTradesAllResponse() {
        }
        
        public GetDCTradesAllResponse(VelbeRa.ServiceReference1.GetDCTradesAllResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://signalfeed.example/Signals")]
    public class GetDCTradesAllResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public VelbeRa.ServiceReference1.TradeResults[] GetDCTradesAllResult;
        
        public GetDCTradesAllResponseBody() {
        }
        
        public GetDCTradesAllResponseBody(VelbeRa.ServiceReference1.TradeResults[] GetDCTradesAllResult) {
            this.GetDCTradesAllResult = GetDCTradesAllResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="ArrayOfDc_GetCurrentTradesResult", Namespace="http://signalfeed.example/Signals", ItemName="dc_GetCurrentTradesResult")]
    [System.SerializableAttribute()]
    public class ArrayOfDc_GetCurrentTradesResult : System.Collections.Generic.List<VelbeRa.ServiceReference1.GetDCTradesResult> {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="ArrayOfDc_getHistoryResult", Namespace="http://signalfeed.example/Signals", ItemName="dc_getHistoryResult")]
    [System.SerializableAttribute()]
    public class ArrayOfDc_getHistoryResult : System.Collections.Generic.List<VelbeRa.ServiceReference1.GetDCTradesResult> {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="ArrayOfGetBlueLineTradesResult", Namespace="http://signalfeed.example/Signals", ItemName="GetBlueLineTradesResult")]
    [System.SerializableAttribute()]
    public class ArrayOfGetBlueLineTradesResult : System.Collections.Generic.List<VelbeRa.ServiceReference1.GetDCTradesResult> {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="ArrayOfDc_GetCorrMarketsResult", Namespace="http://signalfeed.example/Signals", ItemName="dc_GetCorrMarketsResult")]
    [System.SerializableAttribute()]
    public class ArrayOfDc_GetCorrMarketsResult : System.Collections.Generic.List<VelbeRa.ServiceReference1.GetDCTradesResult> {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="dc_GetTradeDateResult", Namespace="http://signalfeed.example/Signals")]
    [System.SerializableAttribute()]
    public class dc_GetTradeDateResult1 : object {
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public System.DateTime TradeDate;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetCurrentTradesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetCurrentTradesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public VelbeRa.ServiceReference1.ArrayOfDc_GetCurrentTradesResult Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((VelbeRa.ServiceReference1.ArrayOfDc_GetCurrentTradesResult)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetHistoricalTradesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetHistoricalTradesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public VelbeRa.ServiceReference1.ArrayOfDc_getHistoryResult Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((VelbeRa.ServiceReference1.ArrayOfDc_getHistoryResult)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetBlueLineTradesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetBlueLineTradesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public VelbeRa.ServiceReference1.ArrayOfGetBlueLineTradesResult Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((VelbeRa.ServiceReference1.ArrayOfGetBlueLineTradesResult)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetTradeDateOnlyCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetTradeDateOnlyCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public VelbeRa.ServiceReference1.dc_GetTradeDateResult1 Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((VelbeRa.ServiceReference1.dc_GetTradeDateResult1)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetCorrMarketsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetCorrMarketsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public VelbeRa.ServiceReference1.ArrayOfDc_GetCorrMarketsResult Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((VelbeRa.ServiceReference1.ArrayOfDc_GetCorrMarketsResult)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetDCTradesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetDCTradesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public VelbeRa.ServiceReference1.GetDCTradesResult[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((VelbeRa.ServiceReference1.GetDCTradesResult[])(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetDCGmajTradesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetDCGmajTradesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public VelbeRa.ServiceReference1.GmajTradeResults[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((VelbeRa.ServiceReference1.GmajTradeResults[])(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetDCTradesAllCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetDCTradesAllCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public VelbeRa.ServiceReference1.TradeResults[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((VelbeRa.ServiceReference1.TradeResults[])(this.results[0]));
            }
        }
    }
}
