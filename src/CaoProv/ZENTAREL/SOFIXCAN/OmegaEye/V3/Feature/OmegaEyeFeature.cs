/*
 * Owns the HTTP connector for one controller connection and creates the value getters that
 * variables use to read from the device. Getters that talk to the device get a delegate returning
 * this connector, so they share its client, URL and timeout; the version and maker name getters
 * take no connector. Disposing the feature disposes the connector.
 */
using CaoProv.ZENTAREL.SOFIXCAN.OmegaEye.V3.Accesser.ValueGetter;
using CaoProv.ZENTAREL.SOFIXCAN.OmegaEye.V3.Option;
using System;

namespace CaoProv.ZENTAREL.SOFIXCAN.OmegaEye.V3.Feature
{
    public class OmegaEyeFeature : IDisposable
    {
        private readonly HttpClientConnector connector;

        public OmegaEyeFeature(ControllerOptionInfo optionInfo)
        {
            connector = new HttpClientConnector(optionInfo);
        }

        /// <summary>
        /// The finalizer path passes false, so it leaves the connector alone; only an explicit
        /// Dispose disposes it.
        /// </summary>
        ~OmegaEyeFeature()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public IValueGetter<string> CreateVersionGetter() => new VersionGetter();

        public IValueGetter<string> CreateMakerNameGetter() => new MakerNameGetter();

        public IValueGetter<string> CreateStatusGetter() => new StatusGetter(() => connector);

        public IValueGetter<string[]> CreateSystemInfoGetter() => new SystemInfoGetter(() => connector);

        public IValueGetter<string[]> CreateLastResultGetter(byte settingNumber) => new LastResultGetter(() => connector, settingNumber);

        public IValueGetter<object[]> CreateResultsGetter(byte settingNumber, int acquiredDataCount) => new ResultsGetter(() => connector, settingNumber, acquiredDataCount);

        private bool disposed = false;

        private void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                connector.Dispose();
            }
        }
    }
}
