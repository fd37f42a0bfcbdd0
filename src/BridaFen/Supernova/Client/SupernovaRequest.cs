namespace BridaFen.Supernova.Client
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Net;
    using System.Text;
    using System.Threading;
    using ICSharpCode.SharpZipLib.GZip;
    using Newtonsoft.Json;
    using UnityEngine;

    /// <summary>
    /// Wrapper for making Supernova requests.
    /// </summary>
    public static class SupernovaRequest
    {
        private static readonly TimeSpan DefaultTimeout = TimeSpan.FromSeconds(10);

        private const int RetryCount = 3;
        private const float RetryDelay = 5;

        private static string _host;
        private static string _binaryVersion;
        private static string[] _remoteServerCerts;

        private static int messageId;

        public static event Action<HttpWebResponse> OnResponseReceived
        {
            add
            {
                _onResponseReceived += value;
            }
            remove
            {
                _onResponseReceived -= value;
            }
        }

        private static readonly CookieCollection cookies = new CookieCollection();
        private static readonly object cookiesSync = new object();
        private static Action<HttpWebResponse> _onResponseReceived;

        private static Action<SupernovaError, Action> defaultErrorHandler;
        private static Action<SupernovaError, Action<MonoBehaviour>> defaultCoroutineErrorHandler;

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "oauth", Justification = "This is the correct spelling of OAuth.")]
        public static void Initialize(string host, string binaryVersion, string[] remoteServerCertificates)
        {
            if (string.IsNullOrEmpty(host))
            {
                throw new ArgumentNullException("host");
            }

            if (string.IsNullOrEmpty(binaryVersion))
            {
                throw new ArgumentNullException("binaryVersion");
            }

            _host = host.TrimEnd('/') + "/";
            _binaryVersion = binaryVersion;
            _remoteServerCerts = remoteServerCertificates;

            // Specify the verification callback function when receiving the SSL server authentication results.
            ServicePointManager.ServerCertificateValidationCallback += ValidateRemoteCertificate;

            WorkQueue.CreateInstance();
        }

        public static string OAuthToken { get; set; }
        public static Action<WebHeaderCollection> AddAuthHeader { get; set; }
        public static int? MasterDataVersion { get; set; }

        public static Action<SupernovaError, Action> DefaultErrorHandler
        {
            get
            {
                return defaultErrorHandler ?? ((error, retry) =>
                {
                    Log.Error(error.Message);
                });
            }
            set { defaultErrorHandler = value; }
        }

        public static void Get<T>(string path, Action<T> onComplete, Action<SupernovaError, Action> onError = null) where T : class
        {
            Interlocked.Increment(ref messageId);
            BuildRequest("GET", path, null, messageId, onComplete, onError);
        }

        public static void Put<T>(string path, object putData, Action<T> onComplete, Action<SupernovaError, Action> onError = null) where T : class
        {
            Interlocked.Increment(ref messageId);
            BuildRequest("PUT", path, putData, messageId, onComplete, onError);
        }

        public static void Post<T>(string path, object postData, Action<T> onComplete, Action<SupernovaError, Action> onError = null) where T : class
        {
            Interlocked.Increment(ref messageId);
            BuildRequest("POST", path, postData, messageId, onComplete, onError);
        }

        public static void Delete<T>(string path, Action<T> onComplete, Action<SupernovaError, Action> onError = null) where T : class
        {
            Interlocked.Increment(ref messageId);
            BuildRequest("DELETE", path, null, messageId, onComplete, onError);
        }

        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "SupernovaRequest", Justification = "This is the correct naming of Supernova.")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "Log.Debug(System.String,System.Object[])", Justification = "This logging is for debug only.")]
        private static void BuildRequest<T>(string method, string path, object postData, int messageId, Action<T> onComplete, Action<SupernovaError, Action> onError) where T : class
        {
            if (string.IsNullOrEmpty(_host))
            {
                throw new InvalidOperationException("SupernovaRequest is not ready to use yet - please call SupernovaRequest.Initialize before making a request.");
            }

            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException("path");
            }

            if (onComplete == null)
            {
                throw new ArgumentNullException("onComplete");
            }

            if (onError == null)
            {
                onError = SupernovaRequest.DefaultErrorHandler;
            }

            Action retry = () =>
            {
                BuildRequest(method, path, postData, messageId, onComplete, onError);
            };

            UriBuilder uriBuilder = new UriBuilder(_host + path.TrimStart('/'));

            // Add default params
            AddQuery(uriBuilder, "clientVersion", _binaryVersion);
            AddQuery(uriBuilder, "sn-msgid", messageId.ToString());

            if (MasterDataVersion != null)
            {
                AddQuery(uriBuilder, "masterVersion", MasterDataVersion.ToString());
            }

            string postString = null;
            if (postData != null)
            {
                postString = postData as string;
                if (postString == null)
                {
                    postString = JsonConvert.SerializeObject(postData);
                }
            }

            Uri requestUrl = uriBuilder.Uri;
            HttpWebRequest httpRequest = WebRequest.Create(requestUrl) as HttpWebRequest;
            httpRequest.Method = method;
            httpRequest.Headers["Accept-Encoding"] = "gzip";

            Log.Info("SupernovaRequest Send Request: host={0} method={1} path={2} body={3}", _host, method, path, postString);

            httpRequest.CookieContainer = new CookieContainer();
            lock (cookiesSync)
            {
                httpRequest.CookieContainer.Add(cookies);
            }

            if (CurrentPlatform != null)
            {
                httpRequest.Headers.Add("ngserver-platform", CurrentPlatform);
            }

            if (AddAuthHeader != null)
            {
                AddAuthHeader(httpRequest.Headers);
            }

            if (!string.IsNullOrEmpty(postString))
            {
                httpRequest.ContentType = "application/json";
                byte[] dataBytes = Encoding.UTF8.GetBytes(postString);
                httpRequest.ContentLength = dataBytes.Length;

                Stream requestStream = null;
                try
                {
                    requestStream = httpRequest.GetRequestStream();
                    requestStream.Write(dataBytes, 0, dataBytes.Length);
                }
                catch (Exception e)
                {
                    WorkQueue.Do((r) =>
                    {
                        onError(new SupernovaError { Message = e.Message }, retry);
                    });
                    return;
                }
                finally
                {
                    if (requestStream != null)
                    {
                        requestStream.Close();
                    }
                }
            }

            DateTime requestStartTime = DateTime.Now;
            IAsyncResult asyncResult = httpRequest.BeginGetResponse((result) =>
                {
                    long bytesSent = httpRequest.ContentLength;
                    long contentRequestMSec = (long)(DateTime.Now - requestStartTime).TotalMilliseconds;

                    HttpWebResponse response;
                    try
                    {
                        response = httpRequest.EndGetResponse(result) as HttpWebResponse;
                    }
                    catch (WebException e)
                    {
                        if (e.Response == null)
                        {
                            Reporting.ReportHttpRequest(httpRequest.Method, httpRequest.RequestUri.AbsoluteUri, contentRequestMSec, 0, bytesSent, HttpStatusCode.RequestTimeout, e.Status);
                            if (e.Status != WebExceptionStatus.RequestCanceled)
                            {
                                WorkQueue.Do((r) =>
                                {
                                    onError(new SupernovaError { Message = e.Message }, retry);
                                });
                            }
                            return;
                        }
                        
                        response = e.Response as HttpWebResponse;
                    }

                    Stream responseStream = response.GetResponseStream();
                    try
                    {
                        Log.Info("SupernovaRequest received " + response.StatusCode);

                        if (_onResponseReceived != null)
                        {
                            _onResponseReceived(response);
                        }

                        Reporting.ReportHttpRequest(httpRequest.Method, httpRequest.RequestUri.AbsolutePath, contentRequestMSec, response.ContentLength, (int)bytesSent, response.StatusCode, 0);

                        if (response.ContentEncoding.ToUpperInvariant() == "GZIP")
                        {
                            responseStream = new GZipInputStream(responseStream);
                        }

                        // Read the response into a Stream object.
                        string responseBackString;
                        using (StreamReader readStream = new StreamReader(responseStream))
                        {
                            responseBackString = readStream.ReadToEnd();
                        }

                        if (response.StatusCode == HttpStatusCode.Accepted // 202 is the status code we use for "Server is busy, retry with exponential back-off"
                            || (int)response.StatusCode >= 400)
                        {
                            SupernovaError error = JsonConvert.DeserializeObject<SupernovaError>(
                                responseBackString,
                                new Int32Converter(),
                                new Int64Converter());
                            if (error == null)
                            {
                                error = new SupernovaError();
                            }
                            error.StatusCode = response.StatusCode;

                            // Plugin will only execute any code that's run on the main thread, ensuring that error handling can run Unity calls.
                            WorkQueue.Do((r) =>
                            {
                                onError(error, retry);
                            });
                            return;
                        }

                        // Record cookies sent from server
                        if (response.Cookies.Count > 0)
                        {
                            lock (cookiesSync)
                            {
                                cookies.Add(response.Cookies);
                            }
                        }

                        Log.Info("<SupernovaResponse> {0} {1} {2}", method, path, responseBackString);
                        T data;
                        if (typeof(T) == typeof(string))
                        {
                            data = (T)(object)responseBackString;
                        }
                        else
                        {
                            data = JsonConvert.DeserializeObject<T>(
                                responseBackString,
                                new Int32Converter(),
                                new Int64Converter());
                        }

                        // Plugin will only execute any code that's run on the main thread, ensuring that completion handling can run Unity calls.
                        WorkQueue.Do((r) =>
                            {
                                onComplete(data);
                            });
                    }
                    catch (Exception e)
                    {
                        WorkQueue.Do((r) =>
                        {
                            onError(new SupernovaError { Message = e.Message }, retry);
                        });
                    }
                    finally
                    {
                        responseStream.Close();
                    }
                },
                null);

            // Abort the request if the timer fires.
            ThreadPool.RegisterWaitForSingleObject(
                asyncResult.AsyncWaitHandle,
                (state, timedOut) =>
                {
                    if (timedOut)
                    {
                        httpRequest.Abort();
                        WorkQueue.Do((r) =>
                        {
                            onError(new SupernovaError { Message = "Network request timed out" }, retry);
                        });
                    }
                },
                null,
                DefaultTimeout,
                true);
        }

        public static void AddQuery(UriBuilder uriBuilder, string key, string value)
        {
            string keyValue = key + "=" + value;
            if (uriBuilder.Query != null && uriBuilder.Query.Length > 1)
            {
                uriBuilder.Query = uriBuilder.Query.Substring(1) + "&" + keyValue;
            }
            else
            {
                uriBuilder.Query = keyValue;
            }
        }

        static string CurrentPlatform
        {
            get
            {
#if UNITY_EDITOR
                return null;
#elif UNITY_ANDROID
                return "android";
#elif UNITY_IPHONE
                return "ios";
#else
                return null;
#endif
            }
        }

        /// <summary>
        /// Validates the remote certificate.
        /// </summary>
        /// <returns><c>true</c>, if remote certificate was validated, <c>false</c> otherwise.</returns>
        /// <param name="sender">Sender.</param>
        /// <param name="certificate">Certificate.</param>
        /// <param name="chain">Chain.</param>
        /// <param name="policyErrors">Policy errors.</param>
        private static bool ValidateRemoteCertificate(object sender, global::System.Security.Cryptography.X509Certificates.X509Certificate certificate, global::System.Security.Cryptography.X509Certificates.X509Chain chain, global::System.Net.Security.SslPolicyErrors policyErrors)
        {
            if (_remoteServerCerts == null || _remoteServerCerts.Length == 0)
            {
                return policyErrors == 0;
            }

            foreach (var remoteServerCert in _remoteServerCerts)
            {
                if (remoteServerCert == certificate.GetPublicKeyString())
                {
                    return true;
                }
            }

            return false;
        }

        private class Int32Converter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return objectType == typeof(Int32);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.Value == null)
                {
                    return 0;
                }
                return Convert.ToInt32(reader.Value);
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                throw new NotImplementedException();
            }
        }

        private class Int64Converter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return objectType == typeof(Int64);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.Value == null)
                {
                    return 0L;
                }
                return Convert.ToInt64(reader.Value);
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                throw new NotImplementedException();
            }
        }
    }
}
