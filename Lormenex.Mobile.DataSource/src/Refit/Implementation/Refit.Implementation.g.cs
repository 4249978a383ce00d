#nullable enable annotations
#pragma warning disable
namespace Refit.Implementation
{
    [System.Diagnostics.DebuggerNonUserCode]
    [global::Lormenex.Mobile.DataSourceRefitInternalGenerated.Preserve]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.Reflection.Obfuscation(Exclude=true)]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    static class Generated
    {
        [global::System.Runtime.CompilerServices.ModuleInitializer]
        [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.All, typeof(Generated))]
        public static void Initialize()
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::Lormenex.Mobile.DataSourceRefitInternalGenerated.Preserve]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private class LormenexMobileDataSourceAPIIAuthorization 
            : Lormenex.Mobile.DataSource.API.IAuthorization
        {
            private readonly global::Refit.IRequestBuilder requestBuilder;

            public global::System.Net.Http.HttpClient Client { get; }

            public LormenexMobileDataSourceAPIIAuthorization(global::System.Net.Http.HttpClient client, global::Refit.IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            public async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.AuthorizationResponseDTO> Authorization(global::Lormenex.Mobile.DataSource.Parameters.AuthorizationDataParameters parameters, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [parameters, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("Authorization", ______typeParameters);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.AuthorizationResponseDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters = new global::System.Type[] { typeof(global::Lormenex.Mobile.DataSource.Parameters.AuthorizationDataParameters), typeof(global::System.Threading.CancellationToken), };

            async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.AuthorizationResponseDTO> global::Lormenex.Mobile.DataSource.API.IAuthorization.Authorization(global::Lormenex.Mobile.DataSource.Parameters.AuthorizationDataParameters parameters, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [parameters, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("Authorization", ______typeParameters0);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.AuthorizationResponseDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters0 = new global::System.Type[] { typeof(global::Lormenex.Mobile.DataSource.Parameters.AuthorizationDataParameters), typeof(global::System.Threading.CancellationToken), };
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::Lormenex.Mobile.DataSourceRefitInternalGenerated.Preserve]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private class LormenexMobileDataSourceAPIICarSensorInformation 
            : Lormenex.Mobile.DataSource.API.ICarSensorInformation
        {
            private readonly global::Refit.IRequestBuilder requestBuilder;

            public global::System.Net.Http.HttpClient Client { get; }

            public LormenexMobileDataSourceAPIICarSensorInformation(global::System.Net.Http.HttpClient client, global::Refit.IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            public async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.CarSensorDTO> GetCarSensors(string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetCarSensors", ______typeParameters);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.CarSensorDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters = new global::System.Type[] { typeof(string), typeof(global::System.Threading.CancellationToken), };

            async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.CarSensorDTO> global::Lormenex.Mobile.DataSource.API.ICarSensorInformation.GetCarSensors(string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetCarSensors", ______typeParameters0);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.CarSensorDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters0 = new global::System.Type[] { typeof(string), typeof(global::System.Threading.CancellationToken), };
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::Lormenex.Mobile.DataSourceRefitInternalGenerated.Preserve]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private class LormenexMobileDataSourceAPIICommonData 
            : Lormenex.Mobile.DataSource.API.ICommonData
        {
            private readonly global::Refit.IRequestBuilder requestBuilder;

            public global::System.Net.Http.HttpClient Client { get; }

            public LormenexMobileDataSourceAPIICommonData(global::System.Net.Http.HttpClient client, global::Refit.IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            public async global::System.Threading.Tasks.Task<string> GetAboutApplicationData(string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetAboutApplicationData", ______typeParameters);
                try {
                    return await((global::System.Threading.Tasks.Task<string>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters = new global::System.Type[] { typeof(string), typeof(global::System.Threading.CancellationToken), };

            public async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.ObjectGroupsDTO> GetGroupData(int accountId, string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [accountId, token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetGroupData", ______typeParameters0);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.ObjectGroupsDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters0 = new global::System.Type[] { typeof(int), typeof(string), typeof(global::System.Threading.CancellationToken), };

            public async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.SharedLinkDTO> CreateSharedLinkData(int accountId, global::Lormenex.Mobile.DataSource.Parameters.SharedLinkParameters parameters, string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [accountId, parameters, token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("CreateSharedLinkData", ______typeParameters1);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.SharedLinkDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters1 = new global::System.Type[] { typeof(int), typeof(global::Lormenex.Mobile.DataSource.Parameters.SharedLinkParameters), typeof(string), typeof(global::System.Threading.CancellationToken), };

            public async global::System.Threading.Tasks.Task<string> GetCarImage(int imageId, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [imageId, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetCarImage", ______typeParameters2);
                try {
                    return await((global::System.Threading.Tasks.Task<string>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters2 = new global::System.Type[] { typeof(int), typeof(global::System.Threading.CancellationToken), };

            public async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.GeocodingResponseDTO> Geocoding(global::System.Collections.Generic.Dictionary<string, object> coordinates, string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [coordinates, token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("Geocoding", ______typeParameters3);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.GeocodingResponseDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters3 = new global::System.Type[] { typeof(global::System.Collections.Generic.Dictionary<string, object>), typeof(string), typeof(global::System.Threading.CancellationToken), };

            public async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.EventTypesDTO> GetEventTypesData(int accountId, string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [accountId, token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetEventTypesData", ______typeParameters4);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.EventTypesDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters4 = new global::System.Type[] { typeof(int), typeof(string), typeof(global::System.Threading.CancellationToken), };

            public async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.OlapPeriodsDTO> GetOlapPeriodData(int accountId, global::System.Collections.Generic.Dictionary<string, object> parameters, string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [accountId, parameters, token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetOlapPeriodData", ______typeParameters5);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.OlapPeriodsDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters5 = new global::System.Type[] { typeof(int), typeof(global::System.Collections.Generic.Dictionary<string, object>), typeof(string), typeof(global::System.Threading.CancellationToken), };

            public async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.NewsDataDTO> GetNewsData(int accountId, string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [accountId, token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetNewsData", ______typeParameters6);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.NewsDataDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters6 = new global::System.Type[] { typeof(int), typeof(string), typeof(global::System.Threading.CancellationToken), };

            public async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.PatchNewsDataDTO> PatchNewsData(int accountId, long notificationId, global::Lormenex.Mobile.DataSource.Parameters.PatchNewsDataParameters parameters, string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [accountId, notificationId, parameters, token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("PatchNewsData", ______typeParameters7);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.PatchNewsDataDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters7 = new global::System.Type[] { typeof(int), typeof(long), typeof(global::Lormenex.Mobile.DataSource.Parameters.PatchNewsDataParameters), typeof(string), typeof(global::System.Threading.CancellationToken), };

            async global::System.Threading.Tasks.Task<string> global::Lormenex.Mobile.DataSource.API.ICommonData.GetAboutApplicationData(string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetAboutApplicationData", ______typeParameters8);
                try {
                    return await((global::System.Threading.Tasks.Task<string>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters8 = new global::System.Type[] { typeof(string), typeof(global::System.Threading.CancellationToken), };

            async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.ObjectGroupsDTO> global::Lormenex.Mobile.DataSource.API.ICommonData.GetGroupData(int accountId, string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [accountId, token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetGroupData", ______typeParameters9);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.ObjectGroupsDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters9 = new global::System.Type[] { typeof(int), typeof(string), typeof(global::System.Threading.CancellationToken), };

            async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.SharedLinkDTO> global::Lormenex.Mobile.DataSource.API.ICommonData.CreateSharedLinkData(int accountId, global::Lormenex.Mobile.DataSource.Parameters.SharedLinkParameters parameters, string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [accountId, parameters, token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("CreateSharedLinkData", ______typeParameters10);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.SharedLinkDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters10 = new global::System.Type[] { typeof(int), typeof(global::Lormenex.Mobile.DataSource.Parameters.SharedLinkParameters), typeof(string), typeof(global::System.Threading.CancellationToken), };

            async global::System.Threading.Tasks.Task<string> global::Lormenex.Mobile.DataSource.API.ICommonData.GetCarImage(int imageId, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [imageId, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetCarImage", ______typeParameters11);
                try {
                    return await((global::System.Threading.Tasks.Task<string>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters11 = new global::System.Type[] { typeof(int), typeof(global::System.Threading.CancellationToken), };

            async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.GeocodingResponseDTO> global::Lormenex.Mobile.DataSource.API.ICommonData.Geocoding(global::System.Collections.Generic.Dictionary<string, object> coordinates, string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [coordinates, token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("Geocoding", ______typeParameters12);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.GeocodingResponseDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters12 = new global::System.Type[] { typeof(global::System.Collections.Generic.Dictionary<string, object>), typeof(string), typeof(global::System.Threading.CancellationToken), };

            async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.EventTypesDTO> global::Lormenex.Mobile.DataSource.API.ICommonData.GetEventTypesData(int accountId, string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [accountId, token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetEventTypesData", ______typeParameters13);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.EventTypesDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters13 = new global::System.Type[] { typeof(int), typeof(string), typeof(global::System.Threading.CancellationToken), };

            async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.OlapPeriodsDTO> global::Lormenex.Mobile.DataSource.API.ICommonData.GetOlapPeriodData(int accountId, global::System.Collections.Generic.Dictionary<string, object> parameters, string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [accountId, parameters, token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetOlapPeriodData", ______typeParameters14);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.OlapPeriodsDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters14 = new global::System.Type[] { typeof(int), typeof(global::System.Collections.Generic.Dictionary<string, object>), typeof(string), typeof(global::System.Threading.CancellationToken), };

            async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.NewsDataDTO> global::Lormenex.Mobile.DataSource.API.ICommonData.GetNewsData(int accountId, string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [accountId, token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetNewsData", ______typeParameters15);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.NewsDataDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters15 = new global::System.Type[] { typeof(int), typeof(string), typeof(global::System.Threading.CancellationToken), };

            async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.PatchNewsDataDTO> global::Lormenex.Mobile.DataSource.API.ICommonData.PatchNewsData(int accountId, long notificationId, global::Lormenex.Mobile.DataSource.Parameters.PatchNewsDataParameters parameters, string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [accountId, notificationId, parameters, token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("PatchNewsData", ______typeParameters16);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.PatchNewsDataDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters16 = new global::System.Type[] { typeof(int), typeof(long), typeof(global::Lormenex.Mobile.DataSource.Parameters.PatchNewsDataParameters), typeof(string), typeof(global::System.Threading.CancellationToken), };
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::Lormenex.Mobile.DataSourceRefitInternalGenerated.Preserve]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private class LormenexMobileDataSourceAPIIDriversInformation 
            : Lormenex.Mobile.DataSource.API.IDriversInformation
        {
            private readonly global::Refit.IRequestBuilder requestBuilder;

            public global::System.Net.Http.HttpClient Client { get; }

            public LormenexMobileDataSourceAPIIDriversInformation(global::System.Net.Http.HttpClient client, global::Refit.IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            public async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.DriversDTO> GetDrivers(int accountId, global::System.Collections.Generic.Dictionary<string, object> parameters, string token, global::System.Threading.CancellationToken cts)
            {
                object?[] arguments = [accountId, parameters, token, cts, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetDrivers", ______typeParameters);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.DriversDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters = new global::System.Type[] { typeof(int), typeof(global::System.Collections.Generic.Dictionary<string, object>), typeof(string), typeof(global::System.Threading.CancellationToken), };

            public async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.DriverDTO> GetDriver(int accountId, int driverId, string token, global::System.Threading.CancellationToken cts)
            {
                object?[] arguments = [accountId, driverId, token, cts, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetDriver", ______typeParameters0);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.DriverDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters0 = new global::System.Type[] { typeof(int), typeof(int), typeof(string), typeof(global::System.Threading.CancellationToken), };

            public async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.CarDriverHisoryDTO> GetCarDriversHistory(int accountId, global::System.Collections.Generic.Dictionary<string, object> parameters, string token, global::System.Threading.CancellationToken cts)
            {
                object?[] arguments = [accountId, parameters, token, cts, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetCarDriversHistory", ______typeParameters1);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.CarDriverHisoryDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters1 = new global::System.Type[] { typeof(int), typeof(global::System.Collections.Generic.Dictionary<string, object>), typeof(string), typeof(global::System.Threading.CancellationToken), };

            public async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.DriverPhonesInformationDTO> GetDriversPhones(int accountId, int driverId, string token, global::System.Threading.CancellationToken cts)
            {
                object?[] arguments = [accountId, driverId, token, cts, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetDriversPhones", ______typeParameters2);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.DriverPhonesInformationDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters2 = new global::System.Type[] { typeof(int), typeof(int), typeof(string), typeof(global::System.Threading.CancellationToken), };

            public async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.DriverPhoneInformationDTO> GetDriversPhone(int accountId, int driverId, int phoneId, string token, global::System.Threading.CancellationToken cts)
            {
                object?[] arguments = [accountId, driverId, phoneId, token, cts, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetDriversPhone", ______typeParameters3);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.DriverPhoneInformationDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters3 = new global::System.Type[] { typeof(int), typeof(int), typeof(int), typeof(string), typeof(global::System.Threading.CancellationToken), };

            async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.DriversDTO> global::Lormenex.Mobile.DataSource.API.IDriversInformation.GetDrivers(int accountId, global::System.Collections.Generic.Dictionary<string, object> parameters, string token, global::System.Threading.CancellationToken cts)
            {
                object?[] arguments = [accountId, parameters, token, cts, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetDrivers", ______typeParameters4);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.DriversDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters4 = new global::System.Type[] { typeof(int), typeof(global::System.Collections.Generic.Dictionary<string, object>), typeof(string), typeof(global::System.Threading.CancellationToken), };

            async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.DriverDTO> global::Lormenex.Mobile.DataSource.API.IDriversInformation.GetDriver(int accountId, int driverId, string token, global::System.Threading.CancellationToken cts)
            {
                object?[] arguments = [accountId, driverId, token, cts, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetDriver", ______typeParameters5);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.DriverDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters5 = new global::System.Type[] { typeof(int), typeof(int), typeof(string), typeof(global::System.Threading.CancellationToken), };

            async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.CarDriverHisoryDTO> global::Lormenex.Mobile.DataSource.API.IDriversInformation.GetCarDriversHistory(int accountId, global::System.Collections.Generic.Dictionary<string, object> parameters, string token, global::System.Threading.CancellationToken cts)
            {
                object?[] arguments = [accountId, parameters, token, cts, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetCarDriversHistory", ______typeParameters6);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.CarDriverHisoryDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters6 = new global::System.Type[] { typeof(int), typeof(global::System.Collections.Generic.Dictionary<string, object>), typeof(string), typeof(global::System.Threading.CancellationToken), };

            async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.DriverPhonesInformationDTO> global::Lormenex.Mobile.DataSource.API.IDriversInformation.GetDriversPhones(int accountId, int driverId, string token, global::System.Threading.CancellationToken cts)
            {
                object?[] arguments = [accountId, driverId, token, cts, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetDriversPhones", ______typeParameters7);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.DriverPhonesInformationDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters7 = new global::System.Type[] { typeof(int), typeof(int), typeof(string), typeof(global::System.Threading.CancellationToken), };

            async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.DriverPhoneInformationDTO> global::Lormenex.Mobile.DataSource.API.IDriversInformation.GetDriversPhone(int accountId, int driverId, int phoneId, string token, global::System.Threading.CancellationToken cts)
            {
                object?[] arguments = [accountId, driverId, phoneId, token, cts, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetDriversPhone", ______typeParameters8);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.DriverPhoneInformationDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters8 = new global::System.Type[] { typeof(int), typeof(int), typeof(int), typeof(string), typeof(global::System.Threading.CancellationToken), };
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::Lormenex.Mobile.DataSourceRefitInternalGenerated.Preserve]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private class LormenexMobileDataSourceAPIINotificationData 
            : Lormenex.Mobile.DataSource.API.INotificationData
        {
            private readonly global::Refit.IRequestBuilder requestBuilder;

            public global::System.Net.Http.HttpClient Client { get; }

            public LormenexMobileDataSourceAPIINotificationData(global::System.Net.Http.HttpClient client, global::Refit.IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            public async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.PatchNotificationParametersDTO> PatchNotification(int accountId, long notificationId, global::Lormenex.Mobile.DataSource.Parameters.PatchNotificationParameters parameters, string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [accountId, notificationId, parameters, token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("PatchNotification", ______typeParameters);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.PatchNotificationParametersDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters = new global::System.Type[] { typeof(int), typeof(long), typeof(global::Lormenex.Mobile.DataSource.Parameters.PatchNotificationParameters), typeof(string), typeof(global::System.Threading.CancellationToken), };

            public async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.NotificationsDTO> GetNotifications(int accountId, global::System.Collections.Generic.Dictionary<string, object> parameters, string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [accountId, parameters, token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetNotifications", ______typeParameters0);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.NotificationsDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters0 = new global::System.Type[] { typeof(int), typeof(global::System.Collections.Generic.Dictionary<string, object>), typeof(string), typeof(global::System.Threading.CancellationToken), };

            public async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.NotificationTypesDTO> GetNotificationTypes(global::System.Collections.Generic.Dictionary<string, object> parameters, string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [parameters, token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetNotificationTypes", ______typeParameters1);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.NotificationTypesDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters1 = new global::System.Type[] { typeof(global::System.Collections.Generic.Dictionary<string, object>), typeof(string), typeof(global::System.Threading.CancellationToken), };

            public async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.NotificationTypeDTO> GetNotificationTypes(string typeId, string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [typeId, token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetNotificationTypes", ______typeParameters2);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.NotificationTypeDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters2 = new global::System.Type[] { typeof(string), typeof(string), typeof(global::System.Threading.CancellationToken), };

            public async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.NotificationStatisticsDTO> GetNotificationStatistics(int userId, string from, string to, string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [userId, from, to, token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetNotificationStatistics", ______typeParameters3);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.NotificationStatisticsDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters3 = new global::System.Type[] { typeof(int), typeof(string), typeof(string), typeof(string), typeof(global::System.Threading.CancellationToken), };

            public async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.NotificationUnreadStatisticsDTO> GetNotificationUnreadStatistics(int userId, string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [userId, token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetNotificationUnreadStatistics", ______typeParameters4);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.NotificationUnreadStatisticsDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters4 = new global::System.Type[] { typeof(int), typeof(string), typeof(global::System.Threading.CancellationToken), };

            async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.PatchNotificationParametersDTO> global::Lormenex.Mobile.DataSource.API.INotificationData.PatchNotification(int accountId, long notificationId, global::Lormenex.Mobile.DataSource.Parameters.PatchNotificationParameters parameters, string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [accountId, notificationId, parameters, token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("PatchNotification", ______typeParameters5);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.PatchNotificationParametersDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters5 = new global::System.Type[] { typeof(int), typeof(long), typeof(global::Lormenex.Mobile.DataSource.Parameters.PatchNotificationParameters), typeof(string), typeof(global::System.Threading.CancellationToken), };

            async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.NotificationsDTO> global::Lormenex.Mobile.DataSource.API.INotificationData.GetNotifications(int accountId, global::System.Collections.Generic.Dictionary<string, object> parameters, string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [accountId, parameters, token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetNotifications", ______typeParameters6);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.NotificationsDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters6 = new global::System.Type[] { typeof(int), typeof(global::System.Collections.Generic.Dictionary<string, object>), typeof(string), typeof(global::System.Threading.CancellationToken), };

            async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.NotificationTypesDTO> global::Lormenex.Mobile.DataSource.API.INotificationData.GetNotificationTypes(global::System.Collections.Generic.Dictionary<string, object> parameters, string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [parameters, token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetNotificationTypes", ______typeParameters7);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.NotificationTypesDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters7 = new global::System.Type[] { typeof(global::System.Collections.Generic.Dictionary<string, object>), typeof(string), typeof(global::System.Threading.CancellationToken), };

            async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.NotificationTypeDTO> global::Lormenex.Mobile.DataSource.API.INotificationData.GetNotificationTypes(string typeId, string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [typeId, token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetNotificationTypes", ______typeParameters8);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.NotificationTypeDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters8 = new global::System.Type[] { typeof(string), typeof(string), typeof(global::System.Threading.CancellationToken), };

            async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.NotificationStatisticsDTO> global::Lormenex.Mobile.DataSource.API.INotificationData.GetNotificationStatistics(int userId, string from, string to, string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [userId, from, to, token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetNotificationStatistics", ______typeParameters9);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.NotificationStatisticsDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters9 = new global::System.Type[] { typeof(int), typeof(string), typeof(string), typeof(string), typeof(global::System.Threading.CancellationToken), };

            async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.NotificationUnreadStatisticsDTO> global::Lormenex.Mobile.DataSource.API.INotificationData.GetNotificationUnreadStatistics(int userId, string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [userId, token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetNotificationUnreadStatistics", ______typeParameters10);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.NotificationUnreadStatisticsDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters10 = new global::System.Type[] { typeof(int), typeof(string), typeof(global::System.Threading.CancellationToken), };
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::Lormenex.Mobile.DataSourceRefitInternalGenerated.Preserve]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private class LormenexMobileDataSourceAPIIObjectsData 
            : Lormenex.Mobile.DataSource.API.IObjectsData
        {
            private readonly global::Refit.IRequestBuilder requestBuilder;

            public global::System.Net.Http.HttpClient Client { get; }

            public LormenexMobileDataSourceAPIIObjectsData(global::System.Net.Http.HttpClient client, global::Refit.IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            public async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.CarsInformationDTO> CarsInformation(int accountId, global::System.Collections.Generic.Dictionary<string, object> parameters, string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [accountId, parameters, token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("CarsInformation", ______typeParameters);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.CarsInformationDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters = new global::System.Type[] { typeof(int), typeof(global::System.Collections.Generic.Dictionary<string, object>), typeof(string), typeof(global::System.Threading.CancellationToken), };

            public async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.CarsCurrentStateDTO> CarsCurrentState(int accountId, global::System.Collections.Generic.Dictionary<string, object> parameters, string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [accountId, parameters, token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("CarsCurrentState", ______typeParameters0);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.CarsCurrentStateDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters0 = new global::System.Type[] { typeof(int), typeof(global::System.Collections.Generic.Dictionary<string, object>), typeof(string), typeof(global::System.Threading.CancellationToken), };

            public async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.CarCurrentStateDTO> CarCurrentState(int accountId, int carId, string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [accountId, carId, token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("CarCurrentState", ______typeParameters1);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.CarCurrentStateDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters1 = new global::System.Type[] { typeof(int), typeof(int), typeof(string), typeof(global::System.Threading.CancellationToken), };

            public async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.CarsAggregatedInformationDTO> GetCarsAggregatedInformation(int accountId, string dateFrom, string type, global::System.Collections.Generic.Dictionary<string, object> parameters, string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [accountId, dateFrom, type, parameters, token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetCarsAggregatedInformation", ______typeParameters2);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.CarsAggregatedInformationDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters2 = new global::System.Type[] { typeof(int), typeof(string), typeof(string), typeof(global::System.Collections.Generic.Dictionary<string, object>), typeof(string), typeof(global::System.Threading.CancellationToken), };

            public async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.CarAggregatedInformationDTO> GetCarAggregatedInformation(int accountId, int carId, string dateFrom, string dateTo, string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [accountId, carId, dateFrom, dateTo, token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetCarAggregatedInformation", ______typeParameters3);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.CarAggregatedInformationDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters3 = new global::System.Type[] { typeof(int), typeof(int), typeof(string), typeof(string), typeof(string), typeof(global::System.Threading.CancellationToken), };

            public async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.CarTrackHistoryDTO> GetCarTrackHistory(int accountId, int carId, string dateFrom, string dateTo, global::System.Collections.Generic.Dictionary<string, object> parameters, string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [accountId, carId, dateFrom, dateTo, parameters, token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetCarTrackHistory", ______typeParameters4);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.CarTrackHistoryDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters4 = new global::System.Type[] { typeof(int), typeof(int), typeof(string), typeof(string), typeof(global::System.Collections.Generic.Dictionary<string, object>), typeof(string), typeof(global::System.Threading.CancellationToken), };

            public async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.CarTypesDTO> GetCarTypes(string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetCarTypes", ______typeParameters5);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.CarTypesDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters5 = new global::System.Type[] { typeof(string), typeof(global::System.Threading.CancellationToken), };

            public async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.CarEventHistoryDTO> CarEventHistory(int accountId, int carId, string dateFrom, string dateTo, global::System.Collections.Generic.Dictionary<string, object> parameters, string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [accountId, carId, dateFrom, dateTo, parameters, token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("CarEventHistory", ______typeParameters6);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.CarEventHistoryDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters6 = new global::System.Type[] { typeof(int), typeof(int), typeof(string), typeof(string), typeof(global::System.Collections.Generic.Dictionary<string, object>), typeof(string), typeof(global::System.Threading.CancellationToken), };

            public async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.OlapDataDTO> GetOlapData(int accountId, global::System.Collections.Generic.Dictionary<string, object> parameters, string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [accountId, parameters, token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetOlapData", ______typeParameters7);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.OlapDataDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters7 = new global::System.Type[] { typeof(int), typeof(global::System.Collections.Generic.Dictionary<string, object>), typeof(string), typeof(global::System.Threading.CancellationToken), };

            async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.CarsInformationDTO> global::Lormenex.Mobile.DataSource.API.IObjectsData.CarsInformation(int accountId, global::System.Collections.Generic.Dictionary<string, object> parameters, string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [accountId, parameters, token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("CarsInformation", ______typeParameters8);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.CarsInformationDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters8 = new global::System.Type[] { typeof(int), typeof(global::System.Collections.Generic.Dictionary<string, object>), typeof(string), typeof(global::System.Threading.CancellationToken), };

            async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.CarsCurrentStateDTO> global::Lormenex.Mobile.DataSource.API.IObjectsData.CarsCurrentState(int accountId, global::System.Collections.Generic.Dictionary<string, object> parameters, string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [accountId, parameters, token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("CarsCurrentState", ______typeParameters9);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.CarsCurrentStateDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters9 = new global::System.Type[] { typeof(int), typeof(global::System.Collections.Generic.Dictionary<string, object>), typeof(string), typeof(global::System.Threading.CancellationToken), };

            async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.CarCurrentStateDTO> global::Lormenex.Mobile.DataSource.API.IObjectsData.CarCurrentState(int accountId, int carId, string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [accountId, carId, token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("CarCurrentState", ______typeParameters10);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.CarCurrentStateDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters10 = new global::System.Type[] { typeof(int), typeof(int), typeof(string), typeof(global::System.Threading.CancellationToken), };

            async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.CarsAggregatedInformationDTO> global::Lormenex.Mobile.DataSource.API.IObjectsData.GetCarsAggregatedInformation(int accountId, string dateFrom, string type, global::System.Collections.Generic.Dictionary<string, object> parameters, string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [accountId, dateFrom, type, parameters, token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetCarsAggregatedInformation", ______typeParameters11);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.CarsAggregatedInformationDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters11 = new global::System.Type[] { typeof(int), typeof(string), typeof(string), typeof(global::System.Collections.Generic.Dictionary<string, object>), typeof(string), typeof(global::System.Threading.CancellationToken), };

            async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.CarAggregatedInformationDTO> global::Lormenex.Mobile.DataSource.API.IObjectsData.GetCarAggregatedInformation(int accountId, int carId, string dateFrom, string dateTo, string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [accountId, carId, dateFrom, dateTo, token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetCarAggregatedInformation", ______typeParameters12);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.CarAggregatedInformationDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters12 = new global::System.Type[] { typeof(int), typeof(int), typeof(string), typeof(string), typeof(string), typeof(global::System.Threading.CancellationToken), };

            async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.CarTrackHistoryDTO> global::Lormenex.Mobile.DataSource.API.IObjectsData.GetCarTrackHistory(int accountId, int carId, string dateFrom, string dateTo, global::System.Collections.Generic.Dictionary<string, object> parameters, string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [accountId, carId, dateFrom, dateTo, parameters, token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetCarTrackHistory", ______typeParameters13);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.CarTrackHistoryDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters13 = new global::System.Type[] { typeof(int), typeof(int), typeof(string), typeof(string), typeof(global::System.Collections.Generic.Dictionary<string, object>), typeof(string), typeof(global::System.Threading.CancellationToken), };

            async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.CarTypesDTO> global::Lormenex.Mobile.DataSource.API.IObjectsData.GetCarTypes(string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetCarTypes", ______typeParameters14);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.CarTypesDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters14 = new global::System.Type[] { typeof(string), typeof(global::System.Threading.CancellationToken), };

            async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.CarEventHistoryDTO> global::Lormenex.Mobile.DataSource.API.IObjectsData.CarEventHistory(int accountId, int carId, string dateFrom, string dateTo, global::System.Collections.Generic.Dictionary<string, object> parameters, string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [accountId, carId, dateFrom, dateTo, parameters, token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("CarEventHistory", ______typeParameters15);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.CarEventHistoryDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters15 = new global::System.Type[] { typeof(int), typeof(int), typeof(string), typeof(string), typeof(global::System.Collections.Generic.Dictionary<string, object>), typeof(string), typeof(global::System.Threading.CancellationToken), };

            async global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.OlapDataDTO> global::Lormenex.Mobile.DataSource.API.IObjectsData.GetOlapData(int accountId, global::System.Collections.Generic.Dictionary<string, object> parameters, string token, global::System.Threading.CancellationToken cancelletionToken)
            {
                object?[] arguments = [accountId, parameters, token, cancelletionToken, ];
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetOlapData", ______typeParameters16);
                try {
                    return await((global::System.Threading.Tasks.Task<global::Lormenex.Mobile.DataSource.DTO.OlapDataDTO>)______func(Client, arguments)).ConfigureAwait(false);
                } catch(global::System.Exception ex) {
                    throw ex;
                }
            }
            static readonly global::System.Type[] ______typeParameters16 = new global::System.Type[] { typeof(int), typeof(global::System.Collections.Generic.Dictionary<string, object>), typeof(string), typeof(global::System.Threading.CancellationToken), };
        }
    }
}
#pragma warning restore
#nullable restore
