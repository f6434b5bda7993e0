/*
 * Client proxy for a SOAP web service that reports whether a newer build of a named program
 * exists. Service sends the program name, a screen-size string and three version numbers as one
 * wrapped, literal SOAP request. It reads back an UpdateInfo, either blocking or through a
 * Begin/End pair. UpdateInfo is the XML-serialized reply: a download location, an availability
 * flag and the new version text.
 */
namespace WellaNo.com.garvavia {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ServiceSoap", Namespace="http://updates.example/")]
    public class Service : System.Web.Services.Protocols.SoapHttpClientProtocol {
        /// <summary>
        /// Sets only the default endpoint. Callers may assign Url afterwards, as the update form
        /// does, and each call goes to whatever Url holds at that moment.
        /// </summary>
        public Service() {
            this.Url = "http://updates.example/PocketPC/Explorer/Service.asmx";
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://updates.example/GetUpdateInfo", RequestNamespace="http://updates.example/", ResponseNamespace="http://updates.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public UpdateInfo GetUpdateInfo(string name, string res, int maj, int min, int bld) {
            // Invoke serializes the arguments, in this order, as the request elements and returns
            // the decoded response parts; index 0 is the method's return value.
            object[] results = this.Invoke("GetUpdateInfo", new object[] {
                        name,
                        res,
                        maj,
                        min,
                        bld});
            return ((UpdateInfo)(results[0]));
        }
        
        /// <summary>
        /// Starts the same request without blocking. The callback runs when the reply arrives, and
        /// EndGetUpdateInfo must then be called with the returned IAsyncResult to get the
        /// UpdateInfo.
        /// </summary>
        public System.IAsyncResult BeginGetUpdateInfo(string name, string res, int maj, int min, int bld, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetUpdateInfo", new object[] {
                        name,
                        res,
                        maj,
                        min,
                        bld}, callback, asyncState);
        }
        
        public UpdateInfo EndGetUpdateInfo(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((UpdateInfo)(results[0]));
        }
    }
    
    /// <summary>
    /// The XML serializer fills these properties from response elements with the same names; any
    /// element missing from the reply leaves its default of null or false.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://updates.example/")]
    public class UpdateInfo {
        
        private string urlField;
        
        private bool isAvailableField;
        
        private string newVersionField;
        
        public string Url {
            get {
                return this.urlField;
            }
            set {
                this.urlField = value;
            }
        }
        
        public bool IsAvailable {
            get {
                return this.isAvailableField;
            }
            set {
                this.isAvailableField = value;
            }
        }
        
        public string newVersion {
            get {
                return this.newVersionField;
            }
            set {
                this.newVersionField = value;
            }
        }
    }
}
