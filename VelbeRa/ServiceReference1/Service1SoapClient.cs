namespace VelbeRa.ServiceReference1 {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class Service1SoapClient : System.ServiceModel.ClientBase<Service1Soap>, Service1Soap {
        private System.ServiceModel.ClientBase<Service1Soap>.BeginOperationDelegate onBeginGetCurrentTradesDelegate;
        private System.ServiceModel.ClientBase<Service1Soap>.EndOperationDelegate onEndGetCurrentTradesDelegate;
        private System.Threading.SendOrPostCallback onGetCurrentTradesCompletedDelegate;
        private System.ServiceModel.ClientBase<Service1Soap>.BeginOperationDelegate onBeginGetHistoricalTradesDelegate;
        private System.ServiceModel.ClientBase<Service1Soap>.EndOperationDelegate onEndGetHistoricalTradesDelegate;
        private System.Threading.SendOrPostCallback onGetHistoricalTradesCompletedDelegate;
        private System.ServiceModel.ClientBase<Service1Soap>.BeginOperationDelegate onBeginGetBlueLineTradesDelegate;
        private System.ServiceModel.ClientBase<Service1Soap>.EndOperationDelegate onEndGetBlueLineTradesDelegate;
        private System.Threading.SendOrPostCallback onGetBlueLineTradesCompletedDelegate;
        private System.ServiceModel.ClientBase<Service1Soap>.BeginOperationDelegate onBeginGetTradeDateOnlyDelegate;
        private System.ServiceModel.ClientBase<Service1Soap>.EndOperationDelegate onEndGetTradeDateOnlyDelegate;
        private System.Threading.SendOrPostCallback onGetTradeDateOnlyCompletedDelegate;
        private System.ServiceModel.ClientBase<Service1Soap>.BeginOperationDelegate onBeginGetCorrMarketsDelegate;
        private System.ServiceModel.ClientBase<Service1Soap>.EndOperationDelegate onEndGetCorrMarketsDelegate;
        private System.Threading.SendOrPostCallback onGetCorrMarketsCompletedDelegate;
        private System.ServiceModel.ClientBase<Service1Soap>.BeginOperationDelegate onBeginGetDCTradesDelegate;
        private System.ServiceModel.ClientBase<Service1Soap>.EndOperationDelegate onEndGetDCTradesDelegate;
        private System.Threading.SendOrPostCallback onGetDCTradesCompletedDelegate;
        private System.ServiceModel.ClientBase<Service1Soap>.BeginOperationDelegate onBeginGetDCGmajTradesDelegate;
        private System.ServiceModel.ClientBase<Service1Soap>.EndOperationDelegate onEndGetDCGmajTradesDelegate;
        private System.Threading.SendOrPostCallback onGetDCGmajTradesCompletedDelegate;
        private System.ServiceModel.ClientBase<Service1Soap>.BeginOperationDelegate onBeginGetDCTradesAllDelegate;
        private System.ServiceModel.ClientBase<Service1Soap>.EndOperationDelegate onEndGetDCTradesAllDelegate;
        private System.Threading.SendOrPostCallback onGetDCTradesAllCompletedDelegate;
        public Service1SoapClient() {
        }
        
        public Service1SoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public Service1SoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public Service1SoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public Service1SoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public event System.EventHandler<GetCurrentTradesCompletedEventArgs> GetCurrentTradesCompleted;
        
        public event System.EventHandler<GetHistoricalTradesCompletedEventArgs> GetHistoricalTradesCompleted;
        
        public event System.EventHandler<GetBlueLineTradesCompletedEventArgs> GetBlueLineTradesCompleted;
        
        public event System.EventHandler<GetTradeDateOnlyCompletedEventArgs> GetTradeDateOnlyCompleted;
        
        public event System.EventHandler<GetCorrMarketsCompletedEventArgs> GetCorrMarketsCompleted;
        
        public event System.EventHandler<GetDCTradesCompletedEventArgs> GetDCTradesCompleted;
        
        public event System.EventHandler<GetDCGmajTradesCompletedEventArgs> GetDCGmajTradesCompleted;
        
        public event System.EventHandler<GetDCTradesAllCompletedEventArgs> GetDCTradesAllCompleted;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VelbeRa.ServiceReference1.GetCurrentTradesResponse VelbeRa.ServiceReference1.Service1Soap.GetCurrentTrades(VelbeRa.ServiceReference1.GetCurrentTradesRequest request) {
            return base.Channel.GetCurrentTrades(request);
        }
        
        public VelbeRa.ServiceReference1.ArrayOfDc_GetCurrentTradesResult GetCurrentTrades(System.DateTime FromDate) {
            VelbeRa.ServiceReference1.GetCurrentTradesRequest inValue = new VelbeRa.ServiceReference1.GetCurrentTradesRequest();
            inValue.Body = new VelbeRa.ServiceReference1.GetCurrentTradesRequestBody();
            inValue.Body.FromDate = FromDate;
            VelbeRa.ServiceReference1.GetCurrentTradesResponse retVal = ((VelbeRa.ServiceReference1.Service1Soap)(this)).GetCurrentTrades(inValue);
            return retVal.Body.GetCurrentTradesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult VelbeRa.ServiceReference1.Service1Soap.BeginGetCurrentTrades(VelbeRa.ServiceReference1.GetCurrentTradesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCurrentTrades(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCurrentTrades(System.DateTime FromDate, System.AsyncCallback callback, object asyncState) {
            VelbeRa.ServiceReference1.GetCurrentTradesRequest inValue = new VelbeRa.ServiceReference1.GetCurrentTradesRequest();
            inValue.Body = new VelbeRa.ServiceReference1.GetCurrentTradesRequestBody();
            inValue.Body.FromDate = FromDate;
            return ((VelbeRa.ServiceReference1.Service1Soap)(this)).BeginGetCurrentTrades(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VelbeRa.ServiceReference1.GetCurrentTradesResponse VelbeRa.ServiceReference1.Service1Soap.EndGetCurrentTrades(System.IAsyncResult result) {
            return base.Channel.EndGetCurrentTrades(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public VelbeRa.ServiceReference1.ArrayOfDc_GetCurrentTradesResult EndGetCurrentTrades(System.IAsyncResult result) {
            VelbeRa.ServiceReference1.GetCurrentTradesResponse retVal = ((VelbeRa.ServiceReference1.Service1Soap)(this)).EndGetCurrentTrades(result);
            return retVal.Body.GetCurrentTradesResult;
        }
        
        private System.IAsyncResult OnBeginGetCurrentTrades(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.DateTime FromDate = ((System.DateTime)(inValues[0]));
            return this.BeginGetCurrentTrades(FromDate, callback, asyncState);
        }
        
        private object[] OnEndGetCurrentTrades(System.IAsyncResult result) {
            VelbeRa.ServiceReference1.ArrayOfDc_GetCurrentTradesResult retVal = this.EndGetCurrentTrades(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetCurrentTradesCompleted(object state) {
            if ((this.GetCurrentTradesCompleted != null)) {
                System.ServiceModel.ClientBase<Service1Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Service1Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetCurrentTradesCompleted(this, new GetCurrentTradesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetCurrentTradesAsync(System.DateTime FromDate) {
            this.GetCurrentTradesAsync(FromDate, null);
        }
        
        public void GetCurrentTradesAsync(System.DateTime FromDate, object userState) {
            if ((this.onBeginGetCurrentTradesDelegate == null)) {
                this.onBeginGetCurrentTradesDelegate = new System.ServiceModel.ClientBase<Service1Soap>.BeginOperationDelegate(this.OnBeginGetCurrentTrades);
            }
            if ((this.onEndGetCurrentTradesDelegate == null)) {
                this.onEndGetCurrentTradesDelegate = new System.ServiceModel.ClientBase<Service1Soap>.EndOperationDelegate(this.OnEndGetCurrentTrades);
            }
            if ((this.onGetCurrentTradesCompletedDelegate == null)) {
                this.onGetCurrentTradesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCurrentTradesCompleted);
            }
            base.InvokeAsync(this.onBeginGetCurrentTradesDelegate, new object[] {
                        FromDate}, this.onEndGetCurrentTradesDelegate, this.onGetCurrentTradesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VelbeRa.ServiceReference1.GetHistoricalTradesResponse VelbeRa.ServiceReference1.Service1Soap.GetHistoricalTrades(VelbeRa.ServiceReference1.GetHistoricalTradesRequest request) {
            return base.Channel.GetHistoricalTrades(request);
        }
        
        public VelbeRa.ServiceReference1.ArrayOfDc_getHistoryResult GetHistoricalTrades() {
            VelbeRa.ServiceReference1.GetHistoricalTradesRequest inValue = new VelbeRa.ServiceReference1.GetHistoricalTradesRequest();
            inValue.Body = new VelbeRa.ServiceReference1.GetHistoricalTradesRequestBody();
            VelbeRa.ServiceReference1.GetHistoricalTradesResponse retVal = ((VelbeRa.ServiceReference1.Service1Soap)(this)).GetHistoricalTrades(inValue);
            return retVal.Body.GetHistoricalTradesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult VelbeRa.ServiceReference1.Service1Soap.BeginGetHistoricalTrades(VelbeRa.ServiceReference1.GetHistoricalTradesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetHistoricalTrades(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetHistoricalTrades(System.AsyncCallback callback, object asyncState) {
            VelbeRa.ServiceReference1.GetHistoricalTradesRequest inValue = new VelbeRa.ServiceReference1.GetHistoricalTradesRequest();
            inValue.Body = new VelbeRa.ServiceReference1.GetHistoricalTradesRequestBody();
            return ((VelbeRa.ServiceReference1.Service1Soap)(this)).BeginGetHistoricalTrades(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VelbeRa.ServiceReference1.GetHistoricalTradesResponse VelbeRa.ServiceReference1.Service1Soap.EndGetHistoricalTrades(System.IAsyncResult result) {
            return base.Channel.EndGetHistoricalTrades(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public VelbeRa.ServiceReference1.ArrayOfDc_getHistoryResult EndGetHistoricalTrades(System.IAsyncResult result) {
            VelbeRa.ServiceReference1.GetHistoricalTradesResponse retVal = ((VelbeRa.ServiceReference1.Service1Soap)(this)).EndGetHistoricalTrades(result);
            return retVal.Body.GetHistoricalTradesResult;
        }
        
        private System.IAsyncResult OnBeginGetHistoricalTrades(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetHistoricalTrades(callback, asyncState);
        }
        
        private object[] OnEndGetHistoricalTrades(System.IAsyncResult result) {
            VelbeRa.ServiceReference1.ArrayOfDc_getHistoryResult retVal = this.EndGetHistoricalTrades(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetHistoricalTradesCompleted(object state) {
            if ((this.GetHistoricalTradesCompleted != null)) {
                System.ServiceModel.ClientBase<Service1Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Service1Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetHistoricalTradesCompleted(this, new GetHistoricalTradesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetHistoricalTradesAsync() {
            this.GetHistoricalTradesAsync(null);
        }
        
        public void GetHistoricalTradesAsync(object userState) {
            if ((this.onBeginGetHistoricalTradesDelegate == null)) {
                this.onBeginGetHistoricalTradesDelegate = new System.ServiceModel.ClientBase<Service1Soap>.BeginOperationDelegate(this.OnBeginGetHistoricalTrades);
            }
            if ((this.onEndGetHistoricalTradesDelegate == null)) {
                this.onEndGetHistoricalTradesDelegate = new System.ServiceModel.ClientBase<Service1Soap>.EndOperationDelegate(this.OnEndGetHistoricalTrades);
            }
            if ((this.onGetHistoricalTradesCompletedDelegate == null)) {
                this.onGetHistoricalTradesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetHistoricalTradesCompleted);
            }
            base.InvokeAsync(this.onBeginGetHistoricalTradesDelegate, null, this.onEndGetHistoricalTradesDelegate, this.onGetHistoricalTradesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VelbeRa.ServiceReference1.GetBlueLineTradesResponse VelbeRa.ServiceReference1.Service1Soap.GetBlueLineTrades(VelbeRa.ServiceReference1.GetBlueLineTradesRequest request) {
            return base.Channel.GetBlueLineTrades(request);
        }
        
        public VelbeRa.ServiceReference1.ArrayOfGetBlueLineTradesResult GetBlueLineTrades(System.DateTime Date) {
            VelbeRa.ServiceReference1.GetBlueLineTradesRequest inValue = new VelbeRa.ServiceReference1.GetBlueLineTradesRequest();
            inValue.Body = new VelbeRa.ServiceReference1.GetBlueLineTradesRequestBody();
            inValue.Body.Date = Date;
            VelbeRa.ServiceReference1.GetBlueLineTradesResponse retVal = ((VelbeRa.ServiceReference1.Service1Soap)(this)).GetBlueLineTrades(inValue);
            return retVal.Body.GetBlueLineTradesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult VelbeRa.ServiceReference1.Service1Soap.BeginGetBlueLineTrades(VelbeRa.ServiceReference1.GetBlueLineTradesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetBlueLineTrades(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetBlueLineTrades(System.DateTime Date, System.AsyncCallback callback, object asyncState) {
            VelbeRa.ServiceReference1.GetBlueLineTradesRequest inValue = new VelbeRa.ServiceReference1.GetBlueLineTradesRequest();
            inValue.Body = new VelbeRa.ServiceReference1.GetBlueLineTradesRequestBody();
            inValue.Body.Date = Date;
            return ((VelbeRa.ServiceReference1.Service1Soap)(this)).BeginGetBlueLineTrades(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VelbeRa.ServiceReference1.GetBlueLineTradesResponse VelbeRa.ServiceReference1.Service1Soap.EndGetBlueLineTrades(System.IAsyncResult result) {
            return base.Channel.EndGetBlueLineTrades(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public VelbeRa.ServiceReference1.ArrayOfGetBlueLineTradesResult EndGetBlueLineTrades(System.IAsyncResult result) {
            VelbeRa.ServiceReference1.GetBlueLineTradesResponse retVal = ((VelbeRa.ServiceReference1.Service1Soap)(this)).EndGetBlueLineTrades(result);
            return retVal.Body.GetBlueLineTradesResult;
        }
        
        private System.IAsyncResult OnBeginGetBlueLineTrades(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.DateTime Date = ((System.DateTime)(inValues[0]));
            return this.BeginGetBlueLineTrades(Date, callback, asyncState);
        }
        
        private object[] OnEndGetBlueLineTrades(System.IAsyncResult result) {
            VelbeRa.ServiceReference1.ArrayOfGetBlueLineTradesResult retVal = this.EndGetBlueLineTrades(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetBlueLineTradesCompleted(object state) {
            if ((this.GetBlueLineTradesCompleted != null)) {
                System.ServiceModel.ClientBase<Service1Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Service1Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetBlueLineTradesCompleted(this, new GetBlueLineTradesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetBlueLineTradesAsync(System.DateTime Date) {
            this.GetBlueLineTradesAsync(Date, null);
        }
        
        public void GetBlueLineTradesAsync(System.DateTime Date, object userState) {
            if ((this.onBeginGetBlueLineTradesDelegate == null)) {
                this.onBeginGetBlueLineTradesDelegate = new System.ServiceModel.ClientBase<Service1Soap>.BeginOperationDelegate(this.OnBeginGetBlueLineTrades);
            }
            if ((this.onEndGetBlueLineTradesDelegate == null)) {
                this.onEndGetBlueLineTradesDelegate = new System.ServiceModel.ClientBase<Service1Soap>.EndOperationDelegate(this.OnEndGetBlueLineTrades);
            }
            if ((this.onGetBlueLineTradesCompletedDelegate == null)) {
                this.onGetBlueLineTradesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetBlueLineTradesCompleted);
            }
            base.InvokeAsync(this.onBeginGetBlueLineTradesDelegate, new object[] {
                        Date}, this.onEndGetBlueLineTradesDelegate, this.onGetBlueLineTradesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VelbeRa.ServiceReference1.GetTradeDateOnlyResponse VelbeRa.ServiceReference1.Service1Soap.GetTradeDateOnly(VelbeRa.ServiceReference1.GetTradeDateOnlyRequest request) {
            return base.Channel.GetTradeDateOnly(request);
        }
        
        public VelbeRa.ServiceReference1.dc_GetTradeDateResult1 GetTradeDateOnly() {
            VelbeRa.ServiceReference1.GetTradeDateOnlyRequest inValue = new VelbeRa.ServiceReference1.GetTradeDateOnlyRequest();
            inValue.Body = new VelbeRa.ServiceReference1.GetTradeDateOnlyRequestBody();
            VelbeRa.ServiceReference1.GetTradeDateOnlyResponse retVal = ((VelbeRa.ServiceReference1.Service1Soap)(this)).GetTradeDateOnly(inValue);
            return retVal.Body.GetTradeDateOnlyResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult VelbeRa.ServiceReference1.Service1Soap.BeginGetTradeDateOnly(VelbeRa.ServiceReference1.GetTradeDateOnlyRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetTradeDateOnly(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetTradeDateOnly(System.AsyncCallback callback, object asyncState) {
            VelbeRa.ServiceReference1.GetTradeDateOnlyRequest inValue = new VelbeRa.ServiceReference1.GetTradeDateOnlyRequest();
            inValue.Body = new VelbeRa.ServiceReference1.GetTradeDateOnlyRequestBody();
            return ((VelbeRa.ServiceReference1.Service1Soap)(this)).BeginGetTradeDateOnly(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VelbeRa.ServiceReference1.GetTradeDateOnlyResponse VelbeRa.ServiceReference1.Service1Soap.EndGetTradeDateOnly(System.IAsyncResult result) {
            return base.Channel.EndGetTradeDateOnly(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public VelbeRa.ServiceReference1.dc_GetTradeDateResult1 EndGetTradeDateOnly(System.IAsyncResult result) {
            VelbeRa.ServiceReference1.GetTradeDateOnlyResponse retVal = ((VelbeRa.ServiceReference1.Service1Soap)(this)).EndGetTradeDateOnly(result);
            return retVal.Body.GetTradeDateOnlyResult;
        }
        
        private System.IAsyncResult OnBeginGetTradeDateOnly(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetTradeDateOnly(callback, asyncState);
        }
        
        private object[] OnEndGetTradeDateOnly(System.IAsyncResult result) {
            VelbeRa.ServiceReference1.dc_GetTradeDateResult1 retVal = this.EndGetTradeDateOnly(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetTradeDateOnlyCompleted(object state) {
            if ((this.GetTradeDateOnlyCompleted != null)) {
                System.ServiceModel.ClientBase<Service1Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Service1Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetTradeDateOnlyCompleted(this, new GetTradeDateOnlyCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetTradeDateOnlyAsync() {
            this.GetTradeDateOnlyAsync(null);
        }
        
        public void GetTradeDateOnlyAsync(object userState) {
            if ((this.onBeginGetTradeDateOnlyDelegate == null)) {
                this.onBeginGetTradeDateOnlyDelegate = new System.ServiceModel.ClientBase<Service1Soap>.BeginOperationDelegate(this.OnBeginGetTradeDateOnly);
            }
            if ((this.onEndGetTradeDateOnlyDelegate == null)) {
                this.onEndGetTradeDateOnlyDelegate = new System.ServiceModel.ClientBase<Service1Soap>.EndOperationDelegate(this.OnEndGetTradeDateOnly);
            }
            if ((this.onGetTradeDateOnlyCompletedDelegate == null)) {
                this.onGetTradeDateOnlyCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetTradeDateOnlyCompleted);
            }
            base.InvokeAsync(this.onBeginGetTradeDateOnlyDelegate, null, this.onEndGetTradeDateOnlyDelegate, this.onGetTradeDateOnlyCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VelbeRa.ServiceReference1.GetCorrMarketsResponse VelbeRa.ServiceReference1.Service1Soap.GetCorrMarkets(VelbeRa.ServiceReference1.GetCorrMarketsRequest request) {
            return base.Channel.GetCorrMarkets(request);
        }
        
        public VelbeRa.ServiceReference1.ArrayOfDc_GetCorrMarketsResult GetCorrMarkets(System.DateTime Date) {
            VelbeRa.ServiceReference1.GetCorrMarketsRequest inValue = new VelbeRa.ServiceReference1.GetCorrMarketsRequest();
            inValue.Body = new VelbeRa.ServiceReference1.GetCorrMarketsRequestBody();
            inValue.Body.Date = Date;
            VelbeRa.ServiceReference1.GetCorrMarketsResponse retVal = ((VelbeRa.ServiceReference1.Service1Soap)(this)).GetCorrMarkets(inValue);
            return retVal.Body.GetCorrMarketsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult VelbeRa.ServiceReference1.Service1Soap.BeginGetCorrMarkets(VelbeRa.ServiceReference1.GetCorrMarketsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCorrMarkets(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCorrMarkets(System.DateTime Date, System.AsyncCallback callback, object asyncState) {
            VelbeRa.ServiceReference1.GetCorrMarketsRequest inValue = new VelbeRa.ServiceReference1.GetCorrMarketsRequest();
            inValue.Body = new VelbeRa.ServiceReference1.GetCorrMarketsRequestBody();
            inValue.Body.Date = Date;
            return ((VelbeRa.ServiceReference1.Service1Soap)(this)).BeginGetCorrMarkets(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VelbeRa.ServiceReference1.GetCorrMarketsResponse VelbeRa.ServiceReference1.Service1Soap.EndGetCorrMarkets(System.IAsyncResult result) {
            return base.Channel.EndGetCorrMarkets(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public VelbeRa.ServiceReference1.ArrayOfDc_GetCorrMarketsResult EndGetCorrMarkets(System.IAsyncResult result) {
            VelbeRa.ServiceReference1.GetCorrMarketsResponse retVal = ((VelbeRa.ServiceReference1.Service1Soap)(this)).EndGetCorrMarkets(result);
            return retVal.Body.GetCorrMarketsResult;
        }
        
        private System.IAsyncResult OnBeginGetCorrMarkets(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.DateTime Date = ((System.DateTime)(inValues[0]));
            return this.BeginGetCorrMarkets(Date, callback, asyncState);
        }
        
        private object[] OnEndGetCorrMarkets(System.IAsyncResult result) {
            VelbeRa.ServiceReference1.ArrayOfDc_GetCorrMarketsResult retVal = this.EndGetCorrMarkets(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetCorrMarketsCompleted(object state) {
            if ((this.GetCorrMarketsCompleted != null)) {
                System.ServiceModel.ClientBase<Service1Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Service1Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetCorrMarketsCompleted(this, new GetCorrMarketsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetCorrMarketsAsync(System.DateTime Date) {
            this.GetCorrMarketsAsync(Date, null);
        }
        
        public void GetCorrMarketsAsync(System.DateTime Date, object userState) {
            if ((this.onBeginGetCorrMarketsDelegate == null)) {
                this.onBeginGetCorrMarketsDelegate = new System.ServiceModel.ClientBase<Service1Soap>.BeginOperationDelegate(this.OnBeginGetCorrMarkets);
            }
            if ((this.onEndGetCorrMarketsDelegate == null)) {
                this.onEndGetCorrMarketsDelegate = new System.ServiceModel.ClientBase<Service1Soap>.EndOperationDelegate(this.OnEndGetCorrMarkets);
            }
            if ((this.onGetCorrMarketsCompletedDelegate == null)) {
                this.onGetCorrMarketsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCorrMarketsCompleted);
            }
            base.InvokeAsync(this.onBeginGetCorrMarketsDelegate, new object[] {
                        Date}, this.onEndGetCorrMarketsDelegate, this.onGetCorrMarketsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VelbeRa.ServiceReference1.GetDCTradesResponse VelbeRa.ServiceReference1.Service1Soap.GetDCTrades(VelbeRa.ServiceReference1.GetDCTradesRequest request) {
            return base.Channel.GetDCTrades(request);
        }
        
        public VelbeRa.ServiceReference1.GetDCTradesResult[] GetDCTrades() {
            VelbeRa.ServiceReference1.GetDCTradesRequest inValue = new VelbeRa.ServiceReference1.GetDCTradesRequest();
            inValue.Body = new VelbeRa.ServiceReference1.GetDCTradesRequestBody();
            VelbeRa.ServiceReference1.GetDCTradesResponse retVal = ((VelbeRa.ServiceReference1.Service1Soap)(this)).GetDCTrades(inValue);
            return retVal.Body.GetDCTradesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult VelbeRa.ServiceReference1.Service1Soap.BeginGetDCTrades(VelbeRa.ServiceReference1.GetDCTradesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDCTrades(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetDCTrades(System.AsyncCallback callback, object asyncState) {
            VelbeRa.ServiceReference1.GetDCTradesRequest inValue = new VelbeRa.ServiceReference1.GetDCTradesRequest();
            inValue.Body = new VelbeRa.ServiceReference1.GetDCTradesRequestBody();
            return ((VelbeRa.ServiceReference1.Service1Soap)(this)).BeginGetDCTrades(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VelbeRa.ServiceReference1.GetDCTradesResponse VelbeRa.ServiceReference1.Service1Soap.EndGetDCTrades(System.IAsyncResult result) {
            return base.Channel.EndGetDCTrades(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public VelbeRa.ServiceReference1.GetDCTradesResult[] EndGetDCTrades(System.IAsyncResult result) {
            VelbeRa.ServiceReference1.GetDCTradesResponse retVal = ((VelbeRa.ServiceReference1.Service1Soap)(this)).EndGetDCTrades(result);
            return retVal.Body.GetDCTradesResult;
        }
        
        private System.IAsyncResult OnBeginGetDCTrades(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetDCTrades(callback, asyncState);
        }
        
        private object[] OnEndGetDCTrades(System.IAsyncResult result) {
            VelbeRa.ServiceReference1.GetDCTradesResult[] retVal = this.EndGetDCTrades(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetDCTradesCompleted(object state) {
            if ((this.GetDCTradesCompleted != null)) {
                System.ServiceModel.ClientBase<Service1Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Service1Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetDCTradesCompleted(this, new GetDCTradesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetDCTradesAsync() {
            this.GetDCTradesAsync(null);
        }
        
        public void GetDCTradesAsync(object userState) {
            if ((this.onBeginGetDCTradesDelegate == null)) {
                this.onBeginGetDCTradesDelegate = new System.ServiceModel.ClientBase<Service1Soap>.BeginOperationDelegate(this.OnBeginGetDCTrades);
            }
            if ((this.onEndGetDCTradesDelegate == null)) {
                this.onEndGetDCTradesDelegate = new System.ServiceModel.ClientBase<Service1Soap>.EndOperationDelegate(this.OnEndGetDCTrades);
            }
            if ((this.onGetDCTradesCompletedDelegate == null)) {
                this.onGetDCTradesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDCTradesCompleted);
            }
            base.InvokeAsync(this.onBeginGetDCTradesDelegate, null, this.onEndGetDCTradesDelegate, this.onGetDCTradesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VelbeRa.ServiceReference1.GetDCGmajTradesResponse VelbeRa.ServiceReference1.Service1Soap.GetDCGmajTrades(VelbeRa.ServiceReference1.GetDCGmajTradesRequest request) {
            return base.Channel.GetDCGmajTrades(request);
        }
        
        public VelbeRa.ServiceReference1.GmajTradeResults[] GetDCGmajTrades() {
            VelbeRa.ServiceReference1.GetDCGmajTradesRequest inValue = new VelbeRa.ServiceReference1.GetDCGmajTradesRequest();
            inValue.Body = new VelbeRa.ServiceReference1.GetDCGmajTradesRequestBody();
            VelbeRa.ServiceReference1.GetDCGmajTradesResponse retVal = ((VelbeRa.ServiceReference1.Service1Soap)(this)).GetDCGmajTrades(inValue);
            return retVal.Body.GetDCGmajTradesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult VelbeRa.ServiceReference1.Service1Soap.BeginGetDCGmajTrades(VelbeRa.ServiceReference1.GetDCGmajTradesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDCGmajTrades(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetDCGmajTrades(System.AsyncCallback callback, object asyncState) {
            VelbeRa.ServiceReference1.GetDCGmajTradesRequest inValue = new VelbeRa.ServiceReference1.GetDCGmajTradesRequest();
            inValue.Body = new VelbeRa.ServiceReference1.GetDCGmajTradesRequestBody();
            return ((VelbeRa.ServiceReference1.Service1Soap)(this)).BeginGetDCGmajTrades(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VelbeRa.ServiceReference1.GetDCGmajTradesResponse VelbeRa.ServiceReference1.Service1Soap.EndGetDCGmajTrades(System.IAsyncResult result) {
            return base.Channel.EndGetDCGmajTrades(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public VelbeRa.ServiceReference1.GmajTradeResults[] EndGetDCGmajTrades(System.IAsyncResult result) {
            VelbeRa.ServiceReference1.GetDCGmajTradesResponse retVal = ((VelbeRa.ServiceReference1.Service1Soap)(this)).EndGetDCGmajTrades(result);
            return retVal.Body.GetDCGmajTradesResult;
        }
        
        private System.IAsyncResult OnBeginGetDCGmajTrades(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetDCGmajTrades(callback, asyncState);
        }
        
        private object[] OnEndGetDCGmajTrades(System.IAsyncResult result) {
            VelbeRa.ServiceReference1.GmajTradeResults[] retVal = this.EndGetDCGmajTrades(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetDCGmajTradesCompleted(object state) {
            if ((this.GetDCGmajTradesCompleted != null)) {
                System.ServiceModel.ClientBase<Service1Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Service1Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetDCGmajTradesCompleted(this, new GetDCGmajTradesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetDCGmajTradesAsync() {
            this.GetDCGmajTradesAsync(null);
        }
        
        public void GetDCGmajTradesAsync(object userState) {
            if ((this.onBeginGetDCGmajTradesDelegate == null)) {
                this.onBeginGetDCGmajTradesDelegate = new System.ServiceModel.ClientBase<Service1Soap>.BeginOperationDelegate(this.OnBeginGetDCGmajTrades);
            }
            if ((this.onEndGetDCGmajTradesDelegate == null)) {
                this.onEndGetDCGmajTradesDelegate = new System.ServiceModel.ClientBase<Service1Soap>.EndOperationDelegate(this.OnEndGetDCGmajTrades);
            }
            if ((this.onGetDCGmajTradesCompletedDelegate == null)) {
                this.onGetDCGmajTradesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDCGmajTradesCompleted);
            }
            base.InvokeAsync(this.onBeginGetDCGmajTradesDelegate, null, this.onEndGetDCGmajTradesDelegate, this.onGetDCGmajTradesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VelbeRa.ServiceReference1.GetDCTradesAllResponse VelbeRa.ServiceReference1.Service1Soap.GetDCTradesAll(VelbeRa.ServiceReference1.GetDCTradesAllRequest request) {
            return base.Channel.GetDCTradesAll(request);
        }
        
        public VelbeRa.ServiceReference1.TradeResults[] GetDCTradesAll() {
            VelbeRa.ServiceReference1.GetDCTradesAllRequest inValue = new VelbeRa.ServiceReference1.GetDCTradesAllRequest();
            inValue.Body = new VelbeRa.ServiceReference1.GetDCTradesAllRequestBody();
            VelbeRa.ServiceReference1.GetDCTradesAllResponse retVal = ((VelbeRa.ServiceReference1.Service1Soap)(this)).GetDCTradesAll(inValue);
            return retVal.Body.GetDCTradesAllResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult VelbeRa.ServiceReference1.Service1Soap.BeginGetDCTradesAll(VelbeRa.ServiceReference1.GetDCTradesAllRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDCTradesAll(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetDCTradesAll(System.AsyncCallback callback, object asyncState) {
            VelbeRa.ServiceReference1.GetDCTradesAllRequest inValue = new VelbeRa.ServiceReference1.GetDCTradesAllRequest();
            inValue.Body = new VelbeRa.ServiceReference1.GetDCTradesAllRequestBody();
            return ((VelbeRa.ServiceReference1.Service1Soap)(this)).BeginGetDCTradesAll(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VelbeRa.ServiceReference1.GetDCTradesAllResponse VelbeRa.ServiceReference1.Service1Soap.EndGetDCTradesAll(System.IAsyncResult result) {
            return base.Channel.EndGetDCTradesAll(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public VelbeRa.ServiceReference1.TradeResults[] EndGetDCTradesAll(System.IAsyncResult result) {
            VelbeRa.ServiceReference1.GetDCTradesAllResponse retVal = ((VelbeRa.ServiceReference1.Service1Soap)(this)).EndGetDCTradesAll(result);
            return retVal.Body.GetDCTradesAllResult;
        }
        
        private System.IAsyncResult OnBeginGetDCTradesAll(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetDCTradesAll(callback, asyncState);
        }
        
        private object[] OnEndGetDCTradesAll(System.IAsyncResult result) {
            VelbeRa.ServiceReference1.TradeResults[] retVal = this.EndGetDCTradesAll(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetDCTradesAllCompleted(object state) {
            if ((this.GetDCTradesAllCompleted != null)) {
                System.ServiceModel.ClientBase<Service1Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Service1Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetDCTradesAllCompleted(this, new GetDCTradesAllCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetDCTradesAllAsync() {
            this.GetDCTradesAllAsync(null);
        }

        public void GetDCTradesAllAsync(object userState) {
            if ((this.onBeginGetDCTradesAllDelegate == null)) {
                this.onBeginGetDCTradesAllDelegate = new System.ServiceModel.ClientBase<Service1Soap>.BeginOperationDelegate(this.OnBeginGetDCTradesAll);
            }
            if ((this.onEndGetDCTradesAllDelegate == null)) {
                this.onEndGetDCTradesAllDelegate = new System.ServiceModel.ClientBase<Service1Soap>.EndOperationDelegate(this.OnEndGetDCTradesAll);
            }
            if ((this.onGetDCTradesAllCompletedDelegate == null)) {
                this.onGetDCTradesAllCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDCTradesAllCompleted);
            }
            base.InvokeAsync(this.onBeginGetDCTradesAllDelegate, null, this.onEndGetDCTradesAllDelegate, this.onGetDCTradesAllCompletedDelegate, userState);
        }
    }
}
