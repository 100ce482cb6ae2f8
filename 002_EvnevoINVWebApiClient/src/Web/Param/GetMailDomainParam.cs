/*
 * Request type for the mail domain query, declaring no data members at all.
 */
using System.Runtime.Serialization;
using Evnevo.INVWebApi.Client.Extensions;
using Newtonsoft.Json;

namespace Evnevo.INVWebApi.Client.Web.Param
{
    [DataContract]
    internal class GetMailDomainParam
    {
        public GetMailDomainParam()
        {
        }
    }
}
