/*
 * A ResponseInfo whose inherited title is preset to a success marker.
 */
namespace ValreNex.Models.SalmonMessage
{
    public class SuccessResponse : ResponseInfo
    {
        public SuccessResponse()
        {
            title = "SUCCESS: true";
        }

    }
}
