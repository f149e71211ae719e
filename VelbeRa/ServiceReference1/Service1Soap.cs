namespace VelbeRa.ServiceReference1 {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://services.signalvendor.example/SignalDesk", ConfigurationName="ServiceReference1.Service1Soap")]
    public interface Service1Soap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://services.signalvendor.example/SignalDesk/GetCurrentTrades", ReplyAction="*")]
        GetCurrentTradesResponse GetCurrentTrades(GetCurrentTradesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://services.signalvendor.example/SignalDesk/GetCurrentTrades", ReplyAction="*")]
        System.IAsyncResult BeginGetCurrentTrades(GetCurrentTradesRequest request, System.AsyncCallback callback, object asyncState);
        
        GetCurrentTradesResponse EndGetCurrentTrades(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://services.signalvendor.example/SignalDesk/GetHistoricalTrades", ReplyAction="*")]
        GetHistoricalTradesResponse GetHistoricalTrades(GetHistoricalTradesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://services.signalvendor.example/SignalDesk/GetHistoricalTrades", ReplyAction="*")]
        System.IAsyncResult BeginGetHistoricalTrades(GetHistoricalTradesRequest request, System.AsyncCallback callback, object asyncState);
        
        GetHistoricalTradesResponse EndGetHistoricalTrades(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://services.signalvendor.example/SignalDesk/GetBlueLineTrades", ReplyAction="*")]
        GetBlueLineTradesResponse GetBlueLineTrades(GetBlueLineTradesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://services.signalvendor.example/SignalDesk/GetBlueLineTrades", ReplyAction="*")]
        System.IAsyncResult BeginGetBlueLineTrades(GetBlueLineTradesRequest request, System.AsyncCallback callback, object asyncState);
        
        GetBlueLineTradesResponse EndGetBlueLineTrades(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://services.signalvendor.example/SignalDesk/GetTradeDateOnly", ReplyAction="*")]
        GetTradeDateOnlyResponse GetTradeDateOnly(GetTradeDateOnlyRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://services.signalvendor.example/SignalDesk/GetTradeDateOnly", ReplyAction="*")]
        System.IAsyncResult BeginGetTradeDateOnly(GetTradeDateOnlyRequest request, System.AsyncCallback callback, object asyncState);
        
        GetTradeDateOnlyResponse EndGetTradeDateOnly(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://services.signalvendor.example/SignalDesk/GetCorrMarkets", ReplyAction="*")]
        GetCorrMarketsResponse GetCorrMarkets(GetCorrMarketsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://services.signalvendor.example/SignalDesk/GetCorrMarkets", ReplyAction="*")]
        System.IAsyncResult BeginGetCorrMarkets(GetCorrMarketsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetCorrMarketsResponse EndGetCorrMarkets(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://services.signalvendor.example/SignalDesk/GetDCTrades", ReplyAction="*")]
        GetDCTradesResponse GetDCTrades(GetDCTradesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://services.signalvendor.example/SignalDesk/GetDCTrades", ReplyAction="*")]
        System.IAsyncResult BeginGetDCTrades(GetDCTradesRequest request, System.AsyncCallback callback, object asyncState);
        
        GetDCTradesResponse EndGetDCTrades(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://services.signalvendor.example/SignalDesk/GetDCGmajTrades", ReplyAction="*")]
        GetDCGmajTradesResponse GetDCGmajTrades(GetDCGmajTradesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://services.signalvendor.example/SignalDesk/GetDCGmajTrades", ReplyAction="*")]
        System.IAsyncResult BeginGetDCGmajTrades(GetDCGmajTradesRequest request, System.AsyncCallback callback, object asyncState);
        
        GetDCGmajTradesResponse EndGetDCGmajTrades(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://services.signalvendor.example/SignalDesk/GetDCTradesAll", ReplyAction="*")]
        GetDCTradesAllResponse GetDCTradesAll(GetDCTradesAllRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://services.signalvendor.example/SignalDesk/GetDCTradesAll", ReplyAction="*")]
        System.IAsyncResult BeginGetDCTradesAll(GetDCTradesAllRequest request, System.AsyncCallback callback, object asyncState);
        
        GetDCTradesAllResponse EndGetDCTradesAll(System.IAsyncResult result);
    }
}
