/*
 * Builds, once and on first use, a fixed catalogue that maps each product key to an array of
 * Product entries. Each entry pairs a dotted module name with the component names that cover it,
 * and the catalogue also keeps a collection of display descriptions grouped by family. The private
 * constructor fills both collections, then asks LicService for a ProductInfo for every component
 * name and stores the non-null answers on each entry's Licenses. All public methods are static and
 * share one lazily created instance through _productList, so no call order is required: whichever
 * method runs first builds the catalogue. GetComponents(string) returns entries for every module
 * name in the catalogue, with the chosen key's real entries in place of placeholders.
 * GetComponents(string[]) merges several such results by module name, and GetLicenses flattens a
 * component set into distinct ProductInfo objects.
 */
using Neurotec.ActivationWizard.Properties;
using Neurotec.Licensing.Domain.Entities.Licensing;
using Neurotec.Licensing.Domain.Services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Neurotec.ActivationWizard.Licensing
{
    /// <summary>
    /// The constructor is private and every public member is static, so all access goes through the
    /// single instance held in _productList. Entries are mutable Product objects, and
    /// GetComponents(string) hands out the catalogue's own instances. Changing Components or
    /// Licenses on one of those results therefore changes what later calls return.
    /// </summary>
    public class ProductList
    {
        /// <summary>
        /// Null until the first call to any public method; each of them tests it and constructs the
        /// catalogue on demand. If the constructor throws, the assignment never happens and the
        /// field stays null, so the next call attempts the whole build again, license lookups
        /// included.
        /// </summary>
        private static ProductList _productList;

        /// <summary>
        /// Maps a product key to its entries. Dictionary.Add throws ArgumentException on a repeated
        /// key, so every key added in the constructor must be unique or the whole build fails. The
        /// arrays are not replaced after construction, but callers can mutate the Product objects
        /// inside them.
        /// </summary>
        private readonly Dictionary<string, Product[]> _products = new Dictionary<string, Product[]>();
        /// <summary>
        /// Display descriptions grouped under a family key. Each ProductDescription name is written
        /// to equal a key of _products, and nothing in this class ties the two together, so
        /// renaming either side means renaming the other by hand.
        /// </summary>
        private readonly ProductDescriptionCollection _descriptions = new ProductDescriptionCollection();

        /// <summary>
        /// Builds the catalogue in one pass. For each family it adds the descriptions, then one
        /// _products entry per product key. Only after every key is in place does it run the
        /// license lookup over every entry. Any exception from Add or from the license service
        /// propagates out and leaves _productList unset.
        /// </summary>
        private ProductList()
        {
            _products.Clear();
            _descriptions.Clear();
            // Registers this family's four descriptions; the names passed here are the exact
            // strings used as product keys below. The descriptions are listed Standard, Extended,
            // Embedded, card, while the keys are added Standard, Embedded, Extended, card, so code
            // that pairs them must match on name rather than position.
            _descriptions.Add("MegaMatcher", new ProductDescription("MegaMatcher Standard SDK", Properties.Resources.ProductList_MegaMatcher_Description),
                new ProductDescription("MegaMatcher Extended SDK", Properties.Resources.ProductList_MegaMatcher_Extended_Description),
                new ProductDescription("MegaMatcher Embedded SDK", Properties.Resources.ProductList_MegaMatcher_Embedded_Description),
                new ProductDescription("MegaMatcher On Card SDK", Properties.Resources.ProductList_MegaMatcher_OnCard_Description));

            // productName is reused for every key below. Each assignment has to come directly
            // before its Add so that the key and its list stay paired.
            string productName = "MegaMatcher Standard SDK";
            // Each Product pairs a module name with the component names that the constructor later
            // turns into ProductInfo licenses. The single-string overload is used where one
            // component covers the module, the array overload where several do. A shared module
            // such as Media lists every component in this product that needs it, which is what
            // GetComponents(string[]) unions by module name later.
            _products.Add(productName, new Product[]
                {
                    new Product("Media", new string[] { "Fingerprint Extractor", "Fingerprint Client", "Face Extractor", "Face Client", "Iris Extractor", "Iris Client", "Palmprint Client", "Voice Extractor", "Voice Client" }),
                    new Product("Images.Processing.FFT", new string[] { "Fingerprint Extractor", "Fingerprint Client", "Palmprint Client" }),
                    new Product("Devices.FingerScanners", new string[] { "Fingerprint Extractor", "Fingerprint Client" }),
                    new Product("SmartCards", new string[] { "Fingerprint Extractor", "Fingerprint Client", "Face Extractor", "Face Client", "Iris Extractor", "Iris Client", "Palmprint Client", "Voice Extractor", "Voice Client" }),
                    new Product("Biometrics.FingerDetectionBase", new string[] { "Fingerprint Extractor", "Fingerprint Client" }),
                    new Product("Biometrics.FingerDetection", new string[] { "Fingerprint Extractor", "Fingerprint Client" }),
                    new Product("Biometrics.FingerExtractionBase", new string[] { "Fingerprint Extractor", "Fingerprint Client" }),
                    new Product("Biometrics.FingerExtraction", new string[] { "Fingerprint Extractor", "Fingerprint Client" }),
                    new Product("Cluster.ClusterNode", new string[] { "Fingerprint Matcher", "Fingerprint Fast Matcher", "Face Matcher", "Face Fast Matcher", "Iris Matcher", "Iris Fast Matcher", "Palmprint Matcher", "Voice Matcher" }),
                    new Product("Biometrics.FingerMatching", new string[] { "Fingerprint Matcher", "Fingerprint Fast Matcher" }),
                    new Product("Biometrics.MatchingFusion", new string[] { "Fingerprint Matcher", "Fingerprint Fast Matcher", "Face Matcher", "Face Fast Matcher", "Iris Matcher", "Iris Fast Matcher", "Palmprint Matcher", "Voice Matcher" }),
                    new Product("Biometrics.FingerMatchingFast", "Fingerprint Fast Matcher"),
                    new Product("Images.WSQ", new string[] { "Fingerprint Client", "Palmprint Client" }),
                    new Product("Images.IHead", new string[] { "Fingerprint Client", "Face Client", "Iris Client", "Palmprint Client" }),
                    new Product("Images.JPEG2000", new string[] { "Fingerprint Client", "Face Client", "Iris Client", "Palmprint Client" }),
                    new Product("Images.LosslessJPEG", new string[] { "Fingerprint Client", "Face Client", "Iris Client", "Palmprint Client" }),
                    new Product("Biometrics.Standards.Base", new string[] { "Fingerprint Client", "Face Client", "Iris Client", "Palmprint Client", "Voice Client" }),
                    new Product("Biometrics.Standards.FingerTemplates", "Fingerprint Client"),
                    new Product("Biometrics.Standards.FingerCardTemplates", "Fingerprint Client"),
                    new Product("Biometrics.Standards.Fingers", "Fingerprint Client"),
                    new Product("Biometrics.Standards.Other", new string[] { "Fingerprint Client", "Face Client", "Iris Client", "Palmprint Client", "Voice Client" }),
                    new Product("BioAPI.Base", new string[] { "Fingerprint Client", "Face Client", "Iris Client", "Palmprint Client", "Voice Client" }),
                    new Product("BioAPI.Fingers", "Fingerprint Client"),
                    new Product("Biometrics.Tools.NFIQ", "Fingerprint Client"),
                    new Product("Biometrics.Tools.FingerClassification", "Fingerprint Client"),
                    new Product("Biometrics.FingerSegmentation", "Fingerprint Client"),
                    new Product("Biometrics.FingerQualityAssessment", "Fingerprint Client"),
                    new Product("Devices.Cameras", new string[] { "Face Extractor", "Face Client" }),
                    new Product("Biometrics.FaceDetectionBase", new string[] { "Face Extractor", "Face Client" }),
                    new Product("Biometrics.FaceDetection", new string[] { "Face Extractor", "Face Client" }),
                    new Product("Biometrics.FaceExtractionBase", new string[] { "Face Extractor", "Face Client" }),
                    new Product("Biometrics.FaceExtraction", new string[] { "Face Extractor", "Face Client" }),
                    new Product("Biometrics.FaceMatching", new string[] { "Face Matcher", "Face Fast Matcher" }),
                    new Product("Biometrics.FaceMatchingFast", "Face Fast Matcher"),
                    new Product("Biometrics.Standards.Faces", "Face Client"),
                    new Product("BioAPI.Faces", "Face Client"),
                    new Product("Biometrics.FaceSegmentation", "Face Client"),
                    new Product("Biometrics.FaceQualityAssessment", "Face Client"),
                    new Product("Devices.IrisScanners", new string[] { "Iris Extractor", "Iris Client" }),
                    new Product("Biometrics.IrisDetectionBase", new string[] { "Iris Extractor", "Iris Client" }),
                    new Product("Biometrics.IrisDetection", new string[] { "Iris Extractor", "Iris Client" }),
                    new Product("Biometrics.IrisExtractionBase", new string[] { "Iris Extractor", "Iris Client" }),
                    new Product("Biometrics.IrisExtraction", new string[] { "Iris Extractor", "Iris Client" }),
                    new Product("Biometrics.IrisMatching", new string[] { "Iris Matcher", "Iris Fast Matcher" }),
                    new Product("Biometrics.IrisMatchingFast", "Iris Fast Matcher"),
                    new Product("Biometrics.Standards.Irises", "Iris Client"),
                    new Product("BioAPI.Irises", "Iris Client"),
                    new Product("Biometrics.IrisSegmentation", "Iris Client"),
                    new Product("Biometrics.IrisQualityAssessment", "Iris Client"),
                    new Product("Biometrics.PalmMatching", "Palmprint Matcher"),
                    new Product("Devices.PalmScanners", "Palmprint Client"),
                    new Product("Biometrics.Standards.Palms", "Palmprint Client"),
                    new Product("Biometrics.Standards.PalmTemplates", "Palmprint Client"),
                    new Product("BioAPI.Palms", "Palmprint Client"),
                    new Product("Biometrics.PalmDetectionBase", "Palmprint Client"),
                    new Product("Biometrics.PalmDetection", "Palmprint Client"),
                    new Product("Biometrics.PalmExtractionBase", "Palmprint Client"),
                    new Product("Biometrics.PalmExtraction", "Palmprint Client"),
                    new Product("Biometrics.PalmSegmentation", "Palmprint Client"),
                    new Product("Biometrics.PalmQualityAssessment", "Palmprint Client"),
                    new Product("Cluster.Server", "Server"),
                    new Product("Devices.Microphones", new string[] { "Voice Extractor", "Voice Client" }),
                    new Product("Biometrics.VoiceDetectionBase", new string[] { "Voice Extractor", "Voice Client" }),
                    new Product("Biometrics.VoiceDetection", new string[] { "Voice Extractor", "Voice Client" }),
                    new Product("Biometrics.VoiceExtractionBase", new string[] { "Voice Extractor", "Voice Client" }),
                    new Product("Biometrics.VoiceExtraction", new string[] { "Voice Extractor", "Voice Client" }),
                    new Product("Biometrics.VoiceMatching", "Voice Matcher"),
                    new Product("BioAPI.Voices", "Voice Client"),
                    new Product("Biometrics.VoiceSegmentation", "Voice Client"),
                    new Product("Biometrics.VoiceQualityAssessment", "Voice Client")
            });

            // The Embedded key gets a list with the same entries, in the same order, as the
            // Standard list above.
            productName = "MegaMatcher Embedded SDK";
            // Every list is built from fresh Product objects, so editing one tier's entries never
            // changes another's, and a change to shared requirements has to be repeated in each
            // tier that should have it.
            _products.Add(productName, new Product[]
                {
                    new Product("Media", new string[] { "Fingerprint Extractor", "Fingerprint Client", "Face Extractor", "Face Client", "Iris Extractor", "Iris Client", "Palmprint Client", "Voice Extractor", "Voice Client" }),
                    new Product("Images.Processing.FFT", new string[] { "Fingerprint Extractor", "Fingerprint Client", "Palmprint Client" }),
                    new Product("Devices.FingerScanners", new string[] { "Fingerprint Extractor", "Fingerprint Client" }),
                    new Product("SmartCards", new string[] { "Fingerprint Extractor", "Fingerprint Client", "Face Extractor", "Face Client", "Iris Extractor", "Iris Client", "Palmprint Client", "Voice Extractor", "Voice Client" }),
                    new Product("Biometrics.FingerDetectionBase", new string[] { "Fingerprint Extractor", "Fingerprint Client" }),
                    new Product("Biometrics.FingerDetection", new string[] { "Fingerprint Extractor", "Fingerprint Client" }),
                    new Product("Biometrics.FingerExtractionBase", new string[] { "Fingerprint Extractor", "Fingerprint Client" }),
                    new Product("Biometrics.FingerExtraction", new string[] { "Fingerprint Extractor", "Fingerprint Client" }),
                    new Product("Cluster.ClusterNode", new string[] { "Fingerprint Matcher", "Fingerprint Fast Matcher", "Face Matcher", "Face Fast Matcher", "Iris Matcher", "Iris Fast Matcher", "Palmprint Matcher", "Voice Matcher" }),
                    new Product("Biometrics.FingerMatching", new string[] { "Fingerprint Matcher", "Fingerprint Fast Matcher" }),
                    new Product("Biometrics.MatchingFusion", new string[] { "Fingerprint Matcher", "Fingerprint Fast Matcher", "Face Matcher", "Face Fast Matcher", "Iris Matcher", "Iris Fast Matcher", "Palmprint Matcher", "Voice Matcher" }),
                    new Product("Biometrics.FingerMatchingFast", "Fingerprint Fast Matcher"),
                    new Product("Images.WSQ", new string[] { "Fingerprint Client", "Palmprint Client" }),
                    new Product("Images.IHead", new string[] { "Fingerprint Client", "Face Client", "Iris Client", "Palmprint Client" }),
                    new Product("Images.JPEG2000", new string[] { "Fingerprint Client", "Face Client", "Iris Client", "Palmprint Client" }),
                    new Product("Images.LosslessJPEG", new string[] { "Fingerprint Client", "Face Client", "Iris Client", "Palmprint Client" }),
                    new Product("Biometrics.Standards.Base", new string[] { "Fingerprint Client", "Face Client", "Iris Client", "Palmprint Client", "Voice Client" }),
                    new Product("Biometrics.Standards.FingerTemplates", "Fingerprint Client"),
                    new Product("Biometrics.Standards.FingerCardTemplates", "Fingerprint Client"),
                    new Product("Biometrics.Standards.Fingers", "Fingerprint Client"),
                    new Product("Biometrics.Standards.Other", new string[] { "Fingerprint Client", "Face Client", "Iris Client", "Palmprint Client", "Voice Client" }),
                    new Product("BioAPI.Base", new string[] { "Fingerprint Client", "Face Client", "Iris Client", "Palmprint Client", "Voice Client" }),
                    new Product("BioAPI.Fingers", "Fingerprint Client"),
                    new Product("Biometrics.Tools.NFIQ", "Fingerprint Client"),
                    new Product("Biometrics.Tools.FingerClassification", "Fingerprint Client"),
                    new Product("Biometrics.FingerSegmentation", "Fingerprint Client"),
                    new Product("Biometrics.FingerQualityAssessment", "Fingerprint Client"),
                    new Product("Devices.Cameras", new string[] { "Face Extractor", "Face Client" }),
                    new Product("Biometrics.FaceDetectionBase", new string[] { "Face Extractor", "Face Client" }),
                    new Product("Biometrics.FaceDetection", new string[] { "Face Extractor", "Face Client" }),
                    new Product("Biometrics.FaceExtractionBase", new string[] { "Face Extractor", "Face Client" }),
                    new Product("Biometrics.FaceExtraction", new string[] { "Face Extractor", "Face Client" }),
                    new Product("Biometrics.FaceMatching", new string[] { "Face Matcher", "Face Fast Matcher" }),
                    new Product("Biometrics.FaceMatchingFast", "Face Fast Matcher"),
                    new Product("Biometrics.Standards.Faces", "Face Client"),
                    new Product("BioAPI.Faces", "Face Client"),
                    new Product("Biometrics.FaceSegmentation", "Face Client"),
                    new Product("Biometrics.FaceQualityAssessment", "Face Client"),
                    new Product("Devices.IrisScanners", new string[] { "Iris Extractor", "Iris Client" }),
                    new Product("Biometrics.IrisDetectionBase", new string[] { "Iris Extractor", "Iris Client" }),
                    new Product("Biometrics.IrisDetection", new string[] { "Iris Extractor", "Iris Client" }),
                    new Product("Biometrics.IrisExtractionBase", new string[] { "Iris Extractor", "Iris Client" }),
                    new Product("Biometrics.IrisExtraction", new string[] { "Iris Extractor", "Iris Client" }),
                    new Product("Biometrics.IrisMatching", new string[] { "Iris Matcher", "Iris Fast Matcher" }),
                    new Product("Biometrics.IrisMatchingFast", "Iris Fast Matcher"),
                    new Product("Biometrics.Standards.Irises", "Iris Client"),
                    new Product("BioAPI.Irises", "Iris Client"),
                    new Product("Biometrics.IrisSegmentation", "Iris Client"),
                    new Product("Biometrics.IrisQualityAssessment", "Iris Client"),
                    new Product("Biometrics.PalmMatching", "Palmprint Matcher"),
                    new Product("Devices.PalmScanners", "Palmprint Client"),
                    new Product("Biometrics.Standards.Palms", "Palmprint Client"),
                    new Product("Biometrics.Standards.PalmTemplates", "Palmprint Client"),
                    new Product("BioAPI.Palms", "Palmprint Client"),
                    new Product("Biometrics.PalmDetectionBase", "Palmprint Client"),
                    new Product("Biometrics.PalmDetection", "Palmprint Client"),
                    new Product("Biometrics.PalmExtractionBase", "Palmprint Client"),
                    new Product("Biometrics.PalmExtraction", "Palmprint Client"),
                    new Product("Biometrics.PalmSegmentation", "Palmprint Client"),
                    new Product("Biometrics.PalmQualityAssessment", "Palmprint Client"),
                    new Product("Cluster.Server", "Server"),
                    new Product("Devices.Microphones", new string[] { "Voice Extractor", "Voice Client" }),
                    new Product("Biometrics.VoiceDetectionBase", new string[] { "Voice Extractor", "Voice Client" }),
                    new Product("Biometrics.VoiceDetection", new string[] { "Voice Extractor", "Voice Client" }),
                    new Product("Biometrics.VoiceExtractionBase", new string[] { "Voice Extractor", "Voice Client" }),
                    new Product("Biometrics.VoiceExtraction", new string[] { "Voice Extractor", "Voice Client" }),
                    new Product("Biometrics.VoiceMatching", "Voice Matcher"),
                    new Product("BioAPI.Voices", "Voice Client"),
                    new Product("Biometrics.VoiceSegmentation", "Voice Client"),
                    new Product("Biometrics.VoiceQualityAssessment", "Voice Client")
            });

            // The Extended list repeats the Standard entries and adds one entry,
            // Cluster.ClusterServer with the Cluster component, just before Cluster.Server.
            productName = "MegaMatcher Extended SDK";
            // No other list in the catalogue has the Cluster.ClusterServer entry, so GetComponents
            // for this key replaces that module's only placeholder.
            _products.Add(productName, new Product[]
                {
                    new Product("Media", new string[] { "Fingerprint Extractor", "Fingerprint Client", "Face Extractor", "Face Client", "Iris Extractor", "Iris Client", "Palmprint Client", "Voice Extractor", "Voice Client" }),
                    new Product("Images.Processing.FFT", new string[] { "Fingerprint Extractor", "Fingerprint Client", "Palmprint Client" }),
                    new Product("Devices.FingerScanners", new string[] { "Fingerprint Extractor", "Fingerprint Client" }),
                    new Product("SmartCards", new string[] { "Fingerprint Extractor", "Fingerprint Client", "Face Extractor", "Face Client", "Iris Extractor", "Iris Client", "Palmprint Client", "Voice Extractor", "Voice Client" }),
                    new Product("Biometrics.FingerDetectionBase", new string[] { "Fingerprint Extractor", "Fingerprint Client" }),
                    new Product("Biometrics.FingerDetection", new string[] { "Fingerprint Extractor", "Fingerprint Client" }),
                    new Product("Biometrics.FingerExtractionBase", new string[] { "Fingerprint Extractor", "Fingerprint Client" }),
                    new Product("Biometrics.FingerExtraction", new string[] { "Fingerprint Extractor", "Fingerprint Client" }),
                    new Product("Cluster.ClusterNode", new string[] { "Fingerprint Matcher", "Fingerprint Fast Matcher", "Face Matcher", "Face Fast Matcher", "Iris Matcher", "Iris Fast Matcher", "Palmprint Matcher", "Voice Matcher" }),
                    new Product("Biometrics.FingerMatching", new string[] { "Fingerprint Matcher", "Fingerprint Fast Matcher" }),
                    new Product("Biometrics.MatchingFusion", new string[] { "Fingerprint Matcher", "Fingerprint Fast Matcher", "Face Matcher", "Face Fast Matcher", "Iris Matcher", "Iris Fast Matcher", "Palmprint Matcher", "Voice Matcher" }),
                    new Product("Biometrics.FingerMatchingFast", "Fingerprint Fast Matcher"),
                    new Product("Images.WSQ", new string[] { "Fingerprint Client", "Palmprint Client" }),
                    new Product("Images.IHead", new string[] { "Fingerprint Client", "Face Client", "Iris Client", "Palmprint Client" }),
                    new Product("Images.JPEG2000", new string[] { "Fingerprint Client", "Face Client", "Iris Client", "Palmprint Client" }),
                    new Product("Images.LosslessJPEG", new string[] { "Fingerprint Client", "Face Client", "Iris Client", "Palmprint Client" }),
                    new Product("Biometrics.Standards.Base", new string[] { "Fingerprint Client", "Face Client", "Iris Client", "Palmprint Client", "Voice Client" }),
                    new Product("Biometrics.Standards.FingerTemplates", "Fingerprint Client"),
                    new Product("Biometrics.Standards.FingerCardTemplates", "Fingerprint Client"),
                    new Product("Biometrics.Standards.Fingers", "Fingerprint Client"),
                    new Product("Biometrics.Standards.Other", new string[] { "Fingerprint Client", "Face Client", "Iris Client", "Palmprint Client", "Voice Client" }),
                    new Product("BioAPI.Base", new string[] { "Fingerprint Client", "Face Client", "Iris Client", "Palmprint Client", "Voice Client" }),
                    new Product("BioAPI.Fingers", "Fingerprint Client"),
                    new Product("Biometrics.Tools.NFIQ", "Fingerprint Client"),
                    new Product("Biometrics.Tools.FingerClassification", "Fingerprint Client"),
                    new Product("Biometrics.FingerSegmentation", "Fingerprint Client"),
                    new Product("Biometrics.FingerQualityAssessment", "Fingerprint Client"),
                    new Product("Devices.Cameras", new string[] { "Face Extractor", "Face Client" }),
                    new Product("Biometrics.FaceDetectionBase", new string[] { "Face Extractor", "Face Client" }),
                    new Product("Biometrics.FaceDetection", new string[] { "Face Extractor", "Face Client" }),
                    new Product("Biometrics.FaceExtractionBase", new string[] { "Face Extractor", "Face Client" }),
                    new Product("Biometrics.FaceExtraction", new string[] { "Face Extractor", "Face Client" }),
                    new Product("Biometrics.FaceMatching", new string[] { "Face Matcher", "Face Fast Matcher" }),
                    new Product("Biometrics.FaceMatchingFast", "Face Fast Matcher"),
                    new Product("Biometrics.Standards.Faces", "Face Client"),
                    new Product("BioAPI.Faces", "Face Client"),
                    new Product("Biometrics.FaceSegmentation", "Face Client"),
                    new Product("Biometrics.FaceQualityAssessment", "Face Client"),
                    new Product("Devices.IrisScanners", new string[] { "Iris Extractor", "Iris Client" }),
                    new Product("Biometrics.IrisDetectionBase", new string[] { "Iris Extractor", "Iris Client" }),
                    new Product("Biometrics.IrisDetection", new string[] { "Iris Extractor", "Iris Client" }),
                    new Product("Biometrics.IrisExtractionBase", new string[] { "Iris Extractor", "Iris Client" }),
                    new Product("Biometrics.IrisExtraction", new string[] { "Iris Extractor", "Iris Client" }),
                    new Product("Biometrics.IrisMatching", new string[] { "Iris Matcher", "Iris Fast Matcher" }),
                    new Product("Biometrics.IrisMatchingFast", "Iris Fast Matcher"),
                    new Product("Biometrics.Standards.Irises", "Iris Client"),
                    new Product("BioAPI.Irises", "Iris Client"),
                    new Product("Biometrics.IrisSegmentation", "Iris Client"),
                    new Product("Biometrics.IrisQualityAssessment", "Iris Client"),
                    new Product("Biometrics.PalmMatching", "Palmprint Matcher"),
                    new Product("Devices.PalmScanners", "Palmprint Client"),
                    new Product("Biometrics.Standards.Palms", "Palmprint Client"),
                    new Product("Biometrics.Standards.PalmTemplates", "Palmprint Client"),
                    new Product("BioAPI.Palms", "Palmprint Client"),
                    new Product("Biometrics.PalmDetectionBase", "Palmprint Client"),
                    new Product("Biometrics.PalmDetection", "Palmprint Client"),
                    new Product("Biometrics.PalmExtractionBase", "Palmprint Client"),
                    new Product("Biometrics.PalmExtraction", "Palmprint Client"),
                    new Product("Biometrics.PalmSegmentation", "Palmprint Client"),
                    new Product("Biometrics.PalmQualityAssessment", "Palmprint Client"),
                    new Product("Cluster.ClusterServer", "Cluster"),
                    new Product("Cluster.Server", "Server"),
                    new Product("Devices.Microphones", new string[] { "Voice Extractor", "Voice Client" }),
                    new Product("Biometrics.VoiceDetectionBase", new string[] { "Voice Extractor", "Voice Client" }),
                    new Product("Biometrics.VoiceDetection", new string[] { "Voice Extractor", "Voice Client" }),
                    new Product("Biometrics.VoiceExtractionBase", new string[] { "Voice Extractor", "Voice Client" }),
                    new Product("Biometrics.VoiceExtraction", new string[] { "Voice Extractor", "Voice Client" }),
                    new Product("Biometrics.VoiceMatching", "Voice Matcher"),
                    new Product("BioAPI.Voices", "Voice Client"),
                    new Product("Biometrics.VoiceSegmentation", "Voice Client"),
                    new Product("Biometrics.VoiceQualityAssessment", "Voice Client")
            });

            // The card tier is far smaller: nine entries whose components are only the fingerprint
            // and face card extractors.
            productName = "MegaMatcher On Card SDK";
            // These entries share module names such as Media, SmartCards and Devices.Cameras with
            // the other tiers but none of their component names, so merging them with another tier
            // unions disjoint component lists.
            _products.Add(productName, new Product[]
                {
                    new Product("Media", new string[] { "Fingerprint Card Extractor", "Face Card Extractor" }),
                    new Product("Devices.FingerScanners", "Fingerprint Card Extractor"),
                    new Product("SmartCards", new string[] { "Fingerprint Card Extractor", "Face Card Extractor" }),
                    new Product("Biometrics.Standards.FingerCardTemplates", "Fingerprint Card Extractor"),
                    new Product("Biometrics.FingerDetectionBase", "Fingerprint Card Extractor"),
                    new Product("Biometrics.FingerExtractionBase", "Fingerprint Card Extractor"),
                    new Product("Devices.Cameras", "Face Card Extractor"),
                    new Product("Biometrics.FaceDetectionBase", "Face Card Extractor"),
                    new Product("Biometrics.FaceExtractionBase", "Face Card Extractor")
            });


            // Three descriptions for the next family, whose keys follow the same Standard,
            // Embedded and Extended naming.
            _descriptions.Add("VeriFinger", new ProductDescription("VeriFinger Standard SDK", Properties.Resources.ProductList_VeriFinger_Description),
                new ProductDescription("VeriFinger Extended SDK", Properties.Resources.ProductList_VeriFinger_Extended_Description),
                new ProductDescription("VeriFinger Embedded SDK", Properties.Resources.ProductList_VeriFinger_Embedded_Descrition));
            // Single-modality Standard list: eight extraction modules that each take one extractor
            // component, and three matching modules (Cluster.ClusterNode,
            // Biometrics.FingerMatching, Biometrics.MatchingFusion) that each take one matcher
            // component.
            productName = "VeriFinger Standard SDK";
            _products.Add(productName, new Product[]
                {
                    new Product("Media", "Fingerprint Extractor"),
                    new Product("Images.Processing.FFT", "Fingerprint Extractor"),
                    new Product("Devices.FingerScanners", "Fingerprint Extractor"),
                    new Product("SmartCards", "Fingerprint Extractor"),
                    new Product("Biometrics.FingerDetectionBase", "Fingerprint Extractor"),
                    new Product("Biometrics.FingerDetection", "Fingerprint Extractor"),
                    new Product("Biometrics.FingerExtractionBase", "Fingerprint Extractor"),
                    new Product("Biometrics.FingerExtraction", "Fingerprint Extractor"),
                    new Product("Cluster.ClusterNode", "Fingerprint Matcher"),
                    new Product("Biometrics.FingerMatching", "Fingerprint Matcher"),
                    new Product("Biometrics.MatchingFusion", "Fingerprint Matcher")
            });
            // Embedded repeats the Standard entries exactly, eleven in all.
            productName = "VeriFinger Embedded SDK";
            _products.Add(productName, new Product[]
                {
                    new Product("Media", "Fingerprint Extractor"),
                    new Product("Images.Processing.FFT", "Fingerprint Extractor"),
                    new Product("Devices.FingerScanners", "Fingerprint Extractor"),
                    new Product("SmartCards", "Fingerprint Extractor"),
                    new Product("Biometrics.FingerDetectionBase", "Fingerprint Extractor"),
                    new Product("Biometrics.FingerDetection", "Fingerprint Extractor"),
                    new Product("Biometrics.FingerExtractionBase", "Fingerprint Extractor"),
                    new Product("Biometrics.FingerExtraction", "Fingerprint Extractor"),
                    new Product("Cluster.ClusterNode", "Fingerprint Matcher"),
                    new Product("Biometrics.FingerMatching", "Fingerprint Matcher"),
                    new Product("Biometrics.MatchingFusion", "Fingerprint Matcher")
            });
            // Extended keeps the eight extraction entries but adds the client component to each,
            // and leaves the three matcher entries unchanged.
            productName = "VeriFinger Extended SDK";
            // After the shared entries come client-only image, standards, interface and tool
            // modules, and finally Cluster.Server with the Server component, which the Standard
            // and Embedded lists lack.
            _products.Add(productName, new Product[]
                {
                    new Product("Media", new string[] { "Fingerprint Extractor", "Fingerprint Client" }),
                    new Product("Images.Processing.FFT", new string[] { "Fingerprint Extractor", "Fingerprint Client" }),
                    new Product("Devices.FingerScanners", new string[] { "Fingerprint Extractor", "Fingerprint Client" }),
                    new Product("SmartCards", new string[] { "Fingerprint Extractor", "Fingerprint Client" }),
                    new Product("Biometrics.FingerDetectionBase", new string[] { "Fingerprint Extractor", "Fingerprint Client" }),
                    new Product("Biometrics.FingerDetection", new string[] { "Fingerprint Extractor", "Fingerprint Client" }),
                    new Product("Biometrics.FingerExtractionBase", new string[] { "Fingerprint Extractor", "Fingerprint Client" }),
                    new Product("Biometrics.FingerExtraction", new string[] { "Fingerprint Extractor", "Fingerprint Client" }),
                    new Product("Cluster.ClusterNode", "Fingerprint Matcher"),
                    new Product("Biometrics.FingerMatching", "Fingerprint Matcher"),
                    new Product("Biometrics.MatchingFusion", "Fingerprint Matcher"),
                    new Product("Images.WSQ", "Fingerprint Client"),
                    new Product("Images.IHead", "Fingerprint Client"),
                    new Product("Images.JPEG2000", "Fingerprint Client"),
                    new Product("Images.LosslessJPEG", "Fingerprint Client"),
                    new Product("Biometrics.Standards.Base", "Fingerprint Client"),
                    new Product("Biometrics.Standards.FingerTemplates", "Fingerprint Client"),
                    new Product("Biometrics.Standards.FingerCardTemplates", "Fingerprint Client"),
                    new Product("Biometrics.Standards.Fingers", "Fingerprint Client"),
                    new Product("Biometrics.Standards.Other", "Fingerprint Client"),
                    new Product("BioAPI.Base", "Fingerprint Client"),
                    new Product("BioAPI.Fingers", "Fingerprint Client"),
                    new Product("Biometrics.Tools.NFIQ", "Fingerprint Client"),
                    new Product("Biometrics.Tools.FingerClassification", "Fingerprint Client"),
                    new Product("Biometrics.FingerSegmentation", "Fingerprint Client"),
                    new Product("Biometrics.FingerQualityAssessment", "Fingerprint Client"),
                    new Product("Cluster.Server", "Server")
            });

            // Three descriptions for the face family, in the same Standard, Extended, Embedded
            // order as the family above.
            _descriptions.Add("VeriLook", new ProductDescription("VeriLook Standard SDK", Properties.Resources.ProductList_VeriLook_Description),
                new ProductDescription("VeriLook Extended SDK", Properties.Resources.ProductList_VeriLook_Extended_Description),
                new ProductDescription("VeriLook Embedded SDK", Properties.Resources.ProductList_VeriLook_Embedded_Description));
            // Face Standard list: seven extraction entries with the face extractor component and
            // three matching entries with the face matcher component.
            productName = "VeriLook Standard SDK";
            _products.Add(productName, new Product[]
                {
                    new Product("Media", "Face Extractor"),
                    new Product("Devices.Cameras", "Face Extractor"),
                    new Product("SmartCards", "Face Extractor"),
                    new Product("Biometrics.FaceDetectionBase", "Face Extractor"),
                    new Product("Biometrics.FaceDetection", "Face Extractor"),
                    new Product("Biometrics.FaceExtractionBase", "Face Extractor"),
                    new Product("Biometrics.FaceExtraction", "Face Extractor"),
                    new Product("Cluster.ClusterNode", "Face Matcher"),
                    new Product("Biometrics.FaceMatching", "Face Matcher"),
                    new Product("Biometrics.MatchingFusion", "Face Matcher")
            });
            // Embedded repeats the Standard face list entry for entry.
            productName = "VeriLook Embedded SDK";
            _products.Add(productName, new Product[]
                {
                    new Product("Media", "Face Extractor"),
                    new Product("Devices.Cameras", "Face Extractor"),
                    new Product("SmartCards", "Face Extractor"),
                    new Product("Biometrics.FaceDetectionBase", "Face Extractor"),
                    new Product("Biometrics.FaceDetection", "Face Extractor"),
                    new Product("Biometrics.FaceExtractionBase", "Face Extractor"),
                    new Product("Biometrics.FaceExtraction", "Face Extractor"),
                    new Product("Cluster.ClusterNode", "Face Matcher"),
                    new Product("Biometrics.FaceMatching", "Face Matcher"),
                    new Product("Biometrics.MatchingFusion", "Face Matcher")
            });
            // Extended adds the face client component to the seven extraction entries, keeps the
            // matcher entries, and appends client-only modules plus Cluster.Server.
            productName = "VeriLook Extended SDK";
            _products.Add(productName, new Product[]
                {
                    new Product("Media", new string[] { "Face Extractor", "Face Client" }),
                    new Product("Devices.Cameras", new string[] { "Face Extractor", "Face Client" }),
                    new Product("SmartCards", new string[] { "Face Extractor", "Face Client" }),
                    new Product("Biometrics.FaceDetectionBase", new string[] { "Face Extractor", "Face Client" }),
                    new Product("Biometrics.FaceDetection", new string[] { "Face Extractor", "Face Client" }),
                    new Product("Biometrics.FaceExtractionBase", new string[] { "Face Extractor", "Face Client" }),
                    new Product("Biometrics.FaceExtraction", new string[] { "Face Extractor", "Face Client" }),
                    new Product("Cluster.ClusterNode", "Face Matcher"),
                    new Product("Biometrics.FaceMatching", "Face Matcher"),
                    new Product("Biometrics.MatchingFusion", "Face Matcher"),
                    new Product("Images.IHead", "Face Client"),
                    new Product("Images.JPEG2000", "Face Client"),
                    new Product("Images.LosslessJPEG", "Face Client"),
                    new Product("Biometrics.Standards.Base", "Face Client"),
                    new Product("Biometrics.Standards.Faces", "Face Client"),
                    new Product("Biometrics.Standards.Other", "Face Client"),
                    new Product("BioAPI.Base", "Face Client"),
                    new Product("BioAPI.Faces", "Face Client"),
                    new Product("Biometrics.FaceSegmentation", "Face Client"),
                    new Product("Biometrics.FaceQualityAssessment", "Face Client"),
                    new Product("Cluster.Server", "Server")
            });

            // Three descriptions for the iris family, built the same way as the two families
            // above.
            _descriptions.Add("VeriEye", new ProductDescription("VeriEye Standard SDK", Properties.Resources.ProductList_VeriEye_Description),
                new ProductDescription("VeriEye Extended SDK", Properties.Resources.ProductList_VeriEye_Extended_Description),
                new ProductDescription("VeriEye Embedded SDK", Properties.Resources.ProductList_VeriEye_Embedded_Description));
            // Iris Standard list: seven extraction entries and three matching entries, mirroring
            // the face Standard list with iris module and component names.
            productName = "VeriEye Standard SDK";
            _products.Add(productName, new Product[]
                {
                    new Product("Media", "Iris Extractor"),
                    new Product("Devices.IrisScanners", "Iris Extractor"),
                    new Product("SmartCards", "Iris Extractor"),
                    new Product("Biometrics.IrisDetectionBase", "Iris Extractor"),
                    new Product("Biometrics.IrisDetection", "Iris Extractor"),
                    new Product("Biometrics.IrisExtractionBase", "Iris Extractor"),
                    new Product("Biometrics.IrisExtraction", "Iris Extractor"),
                    new Product("Cluster.ClusterNode", "Iris Matcher"),
                    new Product("Biometrics.IrisMatching", "Iris Matcher"),
                    new Product("Biometrics.MatchingFusion", "Iris Matcher")
            });
            // Embedded repeats the iris Standard list entry for entry.
            productName = "VeriEye Embedded SDK";
            _products.Add(productName, new Product[]
                {
                    new Product("Media", "Iris Extractor"),
                    new Product("Devices.IrisScanners", "Iris Extractor"),
                    new Product("SmartCards", "Iris Extractor"),
                    new Product("Biometrics.IrisDetectionBase", "Iris Extractor"),
                    new Product("Biometrics.IrisDetection", "Iris Extractor"),
                    new Product("Biometrics.IrisExtractionBase", "Iris Extractor"),
                    new Product("Biometrics.IrisExtraction", "Iris Extractor"),
                    new Product("Cluster.ClusterNode", "Iris Matcher"),
                    new Product("Biometrics.IrisMatching", "Iris Matcher"),
                    new Product("Biometrics.MatchingFusion", "Iris Matcher")
            });
            // Extended adds the iris client component to the extraction entries and appends
            // client-only modules plus Cluster.Server.
            productName = "VeriEye Extended SDK";
            _products.Add(productName, new Product[]
                {
                    new Product("Media", new string[] { "Iris Extractor", "Iris Client" }),
                    new Product("Devices.IrisScanners", new string[] { "Iris Extractor", "Iris Client" }),
                    new Product("SmartCards", new string[] { "Iris Extractor", "Iris Client" }),
                    new Product("Biometrics.IrisDetectionBase", new string[] { "Iris Extractor", "Iris Client" }),
                    new Product("Biometrics.IrisDetection", new string[] { "Iris Extractor", "Iris Client" }),
                    new Product("Biometrics.IrisExtractionBase", new string[] { "Iris Extractor", "Iris Client" }),
                    new Product("Biometrics.IrisExtraction", new string[] { "Iris Extractor", "Iris Client" }),
                    new Product("Cluster.ClusterNode", "Iris Matcher"),
                    new Product("Biometrics.IrisMatching", "Iris Matcher"),
                    new Product("Biometrics.MatchingFusion", "Iris Matcher"),
                    new Product("Images.IHead", "Iris Client"),
                    new Product("Images.JPEG2000", "Iris Client"),
                    new Product("Images.LosslessJPEG", "Iris Client"),
                    new Product("Biometrics.Standards.Base", "Iris Client"),
                    new Product("Biometrics.Standards.Irises", "Iris Client"),
                    new Product("Biometrics.Standards.Other", "Iris Client"),
                    new Product("BioAPI.Base", "Iris Client"),
                    new Product("BioAPI.Irises", "Iris Client"),
                    new Product("Biometrics.IrisSegmentation", "Iris Client"),
                    new Product("Biometrics.IrisQualityAssessment", "Iris Client"),
                    new Product("Cluster.Server", "Server")
            });

            // Three descriptions for the voice family.
            _descriptions.Add("VeriSpeak", new ProductDescription("VeriSpeak Standard SDK", Properties.Resources.ProductList_VeriSpeak_Description),
                new ProductDescription("VeriSpeak Extended SDK", Properties.Resources.ProductList_VeriSpeak_Extended_Description),
                new ProductDescription("VeriSpeak Embedded SDK", Properties.Resources.ProductList_VeriSpeak_Embedded_Descrition));

            // Voice Standard list: seven extraction entries with the voice extractor component and
            // three matching entries with the voice matcher component.
            productName = "VeriSpeak Standard SDK";
            _products.Add(productName, new Product[]
                {
                    new Product("Media", "Voice Extractor"),
                    new Product("Devices.Microphones", "Voice Extractor"),
                    new Product("SmartCards", "Voice Extractor"),
                    new Product("Biometrics.VoiceDetectionBase", "Voice Extractor"),
                    new Product("Biometrics.VoiceDetection", "Voice Extractor"),
                    new Product("Biometrics.VoiceExtractionBase", "Voice Extractor"),
                    new Product("Biometrics.VoiceExtraction", "Voice Extractor"),
                    new Product("Cluster.ClusterNode", "Voice Matcher"),
                    new Product("Biometrics.VoiceMatching", "Voice Matcher"),
                    new Product("Biometrics.MatchingFusion", "Voice Matcher")
            });
            // The trailing comma after the last entry is legal in a C# array initializer and adds
            // no element, so this list has the same ten entries as the Standard one.
            productName = "VeriSpeak Embedded SDK";
            _products.Add(productName, new Product[]
                {
                    new Product("Media", "Voice Extractor"),
                    new Product("Devices.Microphones", "Voice Extractor"),
                    new Product("SmartCards", "Voice Extractor"),
                    new Product("Biometrics.VoiceDetectionBase", "Voice Extractor"),
                    new Product("Biometrics.VoiceDetection", "Voice Extractor"),
                    new Product("Biometrics.VoiceExtractionBase", "Voice Extractor"),
                    new Product("Biometrics.VoiceExtraction", "Voice Extractor"),
                    new Product("Cluster.ClusterNode", "Voice Matcher"),
                    new Product("Biometrics.VoiceMatching", "Voice Matcher"),
                    new Product("Biometrics.MatchingFusion", "Voice Matcher"),
            });
            // Unlike the other Extended lists, Cluster.Server comes first here. Entry order only
            // shows up in the order of arrays returned by GetComponents and GetLicenses, because
            // merging and lookups go by name.
            productName = "VeriSpeak Extended SDK";
            _products.Add(productName, new Product[]
                {
                    new Product("Cluster.Server", "Server"),
                    new Product("Media", new string[] { "Voice Extractor", "Voice Client" }),
                    new Product("Devices.Microphones", new string[] { "Voice Extractor", "Voice Client" }),
                    new Product("SmartCards", new string[] { "Voice Extractor", "Voice Client" }),
                    new Product("Biometrics.VoiceDetectionBase", new string[] { "Voice Extractor", "Voice Client" }),
                    new Product("Biometrics.VoiceDetection", new string[] { "Voice Extractor", "Voice Client" }),
                    new Product("Biometrics.VoiceExtractionBase", new string[] { "Voice Extractor", "Voice Client" }),
                    new Product("Biometrics.VoiceExtraction", new string[] { "Voice Extractor", "Voice Client" }),
                    new Product("Cluster.ClusterNode", "Voice Matcher"),
                    new Product("Biometrics.VoiceMatching", "Voice Matcher"),
                    new Product("Biometrics.MatchingFusion", "Voice Matcher"),
                    new Product("Biometrics.Standards.Base", "Voice Client"),
                    new Product("Biometrics.Standards.Other", "Voice Client"),
                    new Product("BioAPI.Base", "Voice Client"),
                    new Product("BioAPI.Voices", "Voice Client"),
                    new Product("Biometrics.VoiceSegmentation", "Voice Client"),
                    new Product("Biometrics.VoiceQualityAssessment", "Voice Client")
            });
            // A family with one description, whose product key equals that description's name as
            // with every other family.
            _descriptions.Add("VeriLook Surveillance", new ProductDescription("VeriLook Surveillance SDK", Properties.Resources.ProductList_Survellance_Description));
            // Every entry in this list uses the family's own name as its component name, so that
            // name is what the license service is asked about for all seven modules.
            productName = "VeriLook Surveillance SDK";
            // Includes a Surveillance module that no other list has, and has no Media entry,
            // unlike most lists.
            _products.Add(productName, new Product[]
                {
                    new Product("Devices.Cameras", "VeriLook Surveillance"),
                    new Product("Surveillance", "VeriLook Surveillance"),
                    new Product("Biometrics.FaceDetectionBase", "VeriLook Surveillance"),
                    new Product("Biometrics.FaceDetection", "VeriLook Surveillance"),
                    new Product("Biometrics.FaceExtractionBase", "VeriLook Surveillance"),
                    new Product("Biometrics.FaceExtraction", "VeriLook Surveillance"),
                    new Product("Biometrics.FaceMatching", "VeriLook Surveillance")
            });

            // Two descriptions, matching the two keys added below.
            _descriptions.Add("SentiSight", new ProductDescription("SentiSight SDK", Properties.Resources.ProductList_SentiSight_Descrition),
                new ProductDescription("SentiSight Embedded SDK", Properties.Resources.ProductList_SentiSight_Embedded_Descrition));
            // Three entries, each with the same single component name, which is also one of the
            // module names.
            productName = "SentiSight SDK";
            _products.Add(productName, new Product[]
                {
                    new Product("Media", "SentiSight"),
                    new Product("Devices.Cameras", "SentiSight"),
                    new Product("SentiSight", "SentiSight")
            });

            // The Embedded key gets the same three entries as the key above.
            productName = "SentiSight Embedded SDK";
            _products.Add(productName, new Product[]
                {
                    new Product("Media", "SentiSight"),
                    new Product("Devices.Cameras", "SentiSight"),
                    new Product("SentiSight", "SentiSight")
            });

            // Single-description family whose key equals the description name.
            _descriptions.Add("NCheck", new ProductDescription("NCheck Finger Attendance", Properties.Resources.ProductList_NCheck_Description));
            productName = "NCheck Finger Attendance";
            // Seven fingerprint modules, each mapped to a component name that equals a family key
            // in _descriptions rather than an extractor or matcher name; the trailing comma adds
            // no element.
            _products.Add(productName, new Product[]
                {
                    new Product("Devices.FingerScanners", "VeriFinger"),
                    new Product("SmartCards", "VeriFinger"),
                    new Product("Biometrics.FingerDetectionBase", "VeriFinger"),
                    new Product("Biometrics.FingerDetection", "VeriFinger"),
                    new Product("Biometrics.FingerExtractionBase", "VeriFinger"),
                    new Product("Biometrics.FingerExtraction", "VeriFinger"),
                    new Product("Biometrics.FingerMatching", "VeriFinger"),
            });

            // Single-description family whose key equals the description name.
            _descriptions.Add("NVeiler", new ProductDescription("NVeiler Filter for VirtualDUB", Properties.Resources.ProductList_NVeiler_Description));
            productName = "NVeiler Filter for VirtualDUB";
            // These seven entries match the first seven of the face Standard list: extraction
            // modules only, with no matcher entries.
            _products.Add(productName, new Product[]
                {
                    new Product("Media", "Face Extractor"),
                    new Product("Devices.Cameras", "Face Extractor"),
                    new Product("SmartCards", "Face Extractor"),
                    new Product("Biometrics.FaceDetectionBase", "Face Extractor"),
                    new Product("Biometrics.FaceDetection", "Face Extractor"),
                    new Product("Biometrics.FaceExtractionBase", "Face Extractor"),
                    new Product("Biometrics.FaceExtraction", "Face Extractor")
            });

            // Runs only after every key is in the dictionary, so it visits each Product object in
            // the catalogue exactly once.
            foreach (var item in _products)
            {
                // No Product instance is shared between lists, so each entry gets its own lookups
                // even when another list has an entry with the same name.
                foreach (Product unit in item.Value)
                {
                    // For each component name, asks LicService for a ProductInfo with
                    // OSType.NotSpecified and appends the non-null answers. Licenses keeps
                    // component order but can be shorter than Components. Example: Components
                    // {"Voice Extractor", "Voice Client"} gives two licenses if both lookups
                    // return a value, one if either returns null. A name is looked up again for
                    // every entry that lists it.
                    unit.Licenses.AddRange(unit.Components.Select(x => LicService.Instance.GetProductInfo(x, OSType.NotSpecified)).Where(x => x != null));
                }
            }
        }

        /// <summary>
        /// Returns the product keys in a new array, so the caller may change it without affecting
        /// the catalogue.
        /// </summary>
        public static string[] GetProducts()
        {
            // Lazy creation shared by every public method; whichever of them runs first pays for
            // the full build, including every license lookup.
            if (_productList == null)
            {
                _productList = new ProductList();
            }
            // The key order is the dictionary's enumeration order, which need not match the order
            // of GetProductDescriptions.
            return _productList._products.Select(productName => productName.Key).ToArray();
        }

        /// <summary>
        /// Returns the descriptions of every family as a flat array.
        /// </summary>
        public static ProductDescription[] GetProductDescriptions()
        {
            if (_productList == null)
            {
                _productList = new ProductList();
            }
            // The array is new, but the ProductDescription objects in it are the catalogue's own.
            return _productList._descriptions.ToArray();
        }

        /// <summary>
        /// Returns a component set for one product key. It holds a placeholder for every module
        /// entry in the whole catalogue, with the chosen key's own entries put in place of
        /// placeholders of the same name and appended at the end. A key that is not in the
        /// catalogue throws KeyNotFoundException, and a null key throws ArgumentNullException, both
        /// after the placeholders are built.
        /// </summary>
        public static Product[] GetComponents(string product)
        {
            if (_productList == null)
            {
                _productList = new ProductList();
            }
            // The list is rebuilt on every call, so callers can add to or remove from it freely;
            // only the real entries added at the end point back into the catalogue.
            List<Product> components = new List<Product>();
            foreach (var item in _productList._products)
            {
                // One placeholder per entry of every product, so a module name appears once for
                // each key that lists it. Placeholders are new objects built with only the name
                // and an empty component string. The constructor's license loop never ran on them.
                components.AddRange(item.Value.Select(component => new Product(component.Name, string.Empty)));
            }
            // Walks the chosen key's entries in their declared order. For each one it takes out
            // one placeholder of the same name and adds the real entry at the end.
            foreach (Product component in _productList._products[product])
            {
                Product temp = component;
                // List.Find returns only the first match in list order, so a module listed by
                // several keys loses just one placeholder. Example: a module listed by two keys
                // leaves one placeholder beside the real entry, while a module listed by a single
                // key, such as Surveillance, leaves none.
                var productComponent = components.Find(x => x.Name == temp.Name);
                // Find gives null when no placeholder of that name is left; the real entry is
                // still added below, so the result then grows by one instead of staying the same
                // length.
                if (productComponent != null)
                {
                    // Remove drops the single object Find returned, comparing by reference, so
                    // other placeholders with the same name stay.
                    components.Remove(productComponent);
                }
                // Adds the catalogue's own Product object, not a copy. Its Licenses are the ones
                // the constructor filled, and any change a caller makes to it is seen by later
                // calls.
                components.Add(component);
            }
            // When every name in the chosen list found a placeholder, the length equals the total
            // number of entries across all keys, because each real entry replaced exactly one
            // placeholder.
            return components.ToArray();
        }

        /// <summary>
        /// Collects the distinct ProductInfo objects from the Licenses of every given component and
        /// keeps the order of first appearance. Contains uses ProductInfo's own equality. An empty
        /// array gives an empty result, a null array makes SelectMany throw ArgumentNullException,
        /// and a null element fails when its Licenses is read.
        /// </summary>
        public static ProductInfo[] GetLicenses(Product[] components)
        {
            // The result depends only on the argument; this step only makes sure the catalogue
            // exists.
            if (_productList == null)
            {
                _productList = new ProductList();
            }
            List<ProductInfo> licenseNames = new List<ProductInfo>();
            // The query is deferred, so the Where filter runs during the foreach and sees every
            // license added so far; that is what removes repeats across components. Example:
            // Licenses [A, B] and [B, C] yield A, B, C. Only licenseName is taken from the
            // anonymous pair.
            foreach (var licenseName in components.SelectMany(component => component.Licenses, (component, licenseName) => new { component, licenseName })
                .Where(a => !licenseNames.Contains(a.licenseName)).Select(a => a.licenseName))
            {
                licenseNames.Add(licenseName);
            }
            // A new array that callers own; the ProductInfo objects in it are shared with the
            // components passed in.
            return licenseNames.ToArray();
        }

        /// <summary>
        /// Merges the component sets of several product keys into one entry per module name, each
        /// holding the union of its Components and Licenses without repeats. Every key is expanded
        /// with GetComponents(string), so the merge also takes in that method's placeholders. An
        /// unknown key throws KeyNotFoundException, and an empty array returns an empty result.
        /// </summary>
        public static Product[] GetComponents(string[] products)
        {
            if (_productList == null)
            {
                _productList = new ProductList();
            }
            // Accumulator searched by name with a linear Find; entries stay in the order their
            // names were first met.
            List<Product> components = new List<Product>();
            foreach (var product in products)
            {
                // Each call rebuilds the full placeholder list over the whole catalogue for this
                // key, so the same name can appear several times within one result as well as
                // across keys. The name lookup below folds every occurrence into one entry.
                Product[] productComponents = GetComponents(product);
                foreach (Product productComponent in productComponents)
                {
                    Product temp = productComponent;
                    // Matches on Name with ordinal string equality, so names differing only in
                    // case stay separate entries.
                    Product component = components.Find(x => x.Name == temp.Name);
                    if(component == null)
                    {
                        // The first occurrence of a name is kept as a copy of the object returned
                        // by GetComponents(string), which may be the catalogue's own. Later
                        // occurrences are folded into the copy, so it collects the merged data.
                        components.Add(new Product(productComponent.Name, productComponent.Components) { Licenses = new List<ProductInfo>(productComponent.Licenses) });
                    }
                    else
                    {
                        // Concatenates rather than unions; repeats are removed only after all keys
                        // are processed.
                        List<string> list = new List<string>(component.Components);
                        list.AddRange(productComponent.Components);
                        // Builds and assigns a new array, so no existing array is written to.
                        // Example: {"Fingerprint Extractor"} merged with {"Fingerprint Extractor",
                        // "Fingerprint Client"} is held as three names until the cleanup pass
                        // below.
                        component.Components = list.ToArray();

                        // The copy's Licenses is its own list, so appending here does not touch
                        // catalogue objects. Repeats are allowed until the cleanup pass.
                        component.Licenses.AddRange(productComponent.Licenses);
                    }
                }
            }
            // Second pass removes repeats inside each merged entry and keeps first occurrences in
            // order. It has to run after every key is merged, since a later key can repeat names
            // already present.
            foreach (var item in components)
            {
                List<string> newList = new List<string>();
                // The deferred Where sees the names added to newList so far, the same pattern as
                // in GetLicenses. The example above becomes {"Fingerprint Extractor", "Fingerprint
                // Client"}.
                foreach (string component in item.Components.Where(licenseName => !newList.Contains(licenseName)))
                {
                    newList.Add(component);
                }
                // Replaces the concatenated array with the reduced one.
                item.Components = newList.ToArray();

                List<ProductInfo> newLicenseList = new List<ProductInfo>();
                // Same order-preserving filter for licenses, with ProductInfo equality through
                // Contains.
                foreach (var license in item.Licenses.Where(license => !newLicenseList.Contains(license)))
                {
                    newLicenseList.Add(license);
                }
                // The entry gets a fresh list; the list built while merging is dropped.
                item.Licenses = newLicenseList;                
            }
            // One entry per distinct name, all of them copies, in the order names were first met
            // across the keys.
            return components.ToArray();
        }
    }
}
