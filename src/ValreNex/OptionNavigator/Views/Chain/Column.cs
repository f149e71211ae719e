/*
 * Lists the option chain grid's columns: call fields, four strike columns and put fields, then
 * custom call and put price, IV and Greek columns, then paired call/put probability-of-profit,
 * intrinsic and time-value columns.
 */
namespace ValreNex.OptionNavigator.Views.Chain
{
    /// <summary>
    /// Values follow declaration order from 0, so CallSymbol is 0, Strike1 is 12, PutBid is 16 and
    /// CallPoP is 40, and inserting or reordering members shifts every later value.
    /// </summary>
    public enum Column
    {
        CallSymbol,        
        CallLast,           
        CallTPrice,   
        CallIV,        
        CallVolume,         
        CallOI,          
        CallDelta,          
        CallTheta,        
        CallGamma,          
        CallVega,       
        CallBid,            
        CallAsk,            
        Strike1,            
        Strike2,         
        Strike3,     
        Strike4,             
        PutBid,      
        PutAsk,               
        PutSymbol,         
        PutLast,           
        PutTPrice,    
        PutIV,            
        PutVolume,         
        PutOI,
        PutDelta,
        PutTheta,
        PutGamma,
        PutVega,
        CustomCallTPrice,
        CustomCallIV,
        CustomCallDelta,
        CustomCallTheta,
        CustomCallGamma,
        CustomCallVega,
        CustomPutTPrice,
        CustomPutIV,
        CustomPutDelta,
        CustomPutTheta,
        CustomPutGamma,
        CustomPutVega,
        CallPoP,
        PutPoP,
        CallIntrinsic,
        PutIntrinsic,
        CallTimeValue,
        PutTimeValue
    }
}
