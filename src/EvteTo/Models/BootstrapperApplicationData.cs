/*
 * Loads the bundle's package list when constructed. It reads the XML file from the application's
 * base directory and turns each WixPackageProperties element in the WiX namespace into a Package
 * in Data.Packages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace EvteTo.Models
{
    /// <summary>
    /// The bundle's package data, read from the BootstrapperApplicationData.xml that the engine
    /// lays beside the BA.
    /// </summary>
    public class BootstrapperApplicationData
    {
        private static readonly XNamespace ns = "http://schemas.microsoft.com/wix/2010/BootstrapperApplicationData";

        public BootstrapperApplicationData()
        {
            Data = new BundleData();
            // XElement.Load throws when the file is missing or malformed. Construction then fails
            // rather than giving an empty package list.
            XElement root = XElement.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BootstrapperApplicationData.xml"));
            foreach (XElement element in root.Elements(ns + "WixPackageProperties"))
            {
                // A missing attribute gives null through the explicit string cast, not an
                // exception, so any of the three fields may be null.
                Data.Packages.Add(new Package
                {
                    Id = (string)element.Attribute("Package"),
                    Version = (string)element.Attribute("Version"),
                    UpgradeCode = (string)element.Attribute("UpgradeCode")
                });
            }
        }

        public BundleData Data { get; private set; }

        public class BundleData
        {
            public List<Package> Packages = new List<Package>();
        }

        public class Package
        {
            public string Id { get; set; }
            public string Version { get; set; }
            public string UpgradeCode { get; set; }
        }
    }
}
