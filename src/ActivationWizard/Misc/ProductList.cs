/*
 * Builds a fixed catalogue that maps SDK product names to lists of named entries, each listing
 * component names, and answers queries over it. A private constructor fills two collections, one
 * of product descriptions and one of per-product entry lists. It then turns every component name
 * of every entry into license info objects through NLicenseProductInfoEx.GetProductInfo. Each
 * public static method creates the single instance on its first call and reads from it afterwards.
 * GetComponents(string[]) calls GetComponents(string) for each product and merges the results by
 * entry name. GetLicenses collects the distinct license objects from whatever entries it is given.
 */
using Neurotec.ActivationWizard.Properties;
using Neurotec.Licensing;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Neurotec.ActivationWizard.Misc
{
	/// <summary>
	/// Holds the catalogue as one shared instance that callers reach only through the static
	/// methods. Because the constructor is private, no caller can build a second copy. The first
	/// call to any public method pays for the whole build, including every license lookup.
	/// </summary>
	public class ProductList
	{
		/// <summary>
		/// Null until the first public method call. After that, every method reads the same
		/// catalogue through this field.
		/// </summary>
		private static ProductList _productList = null;
		/// <summary>
		/// Maps a product name to its list of Product entries. An entry's Name, such as Media or
		/// SmartCards, is what the merge code matches across products. Its Components are the names
		/// the constructor turns into licenses. The same Name appears under many products with
		/// different component lists.
		/// </summary>
		private readonly ProductCollection _products = new ProductCollection();
		/// <summary>
		/// Descriptions are added in groups. Each description name matches a key passed to
		/// _products.Add below, and that shared string is what ties a description to a product
		/// list.
		/// </summary>
		private readonly ProductDescriptionCollection _descriptions = new ProductDescriptionCollection();

		/// <summary>
		/// The whole catalogue is built here, on the first public call. All _products.Add calls
		/// must come before the loop at the end, because that loop fills Licenses from Components.
		/// An entry added after the loop would get no licenses from it.
		/// </summary>
		private ProductList()
		{
			_products.Clear();
			_descriptions.Clear();

			// Registers the MegaMatcher group of three descriptions. Their names are the keys of
			// the three _products.Add calls that follow. Renaming one side without the other
			// leaves a description whose name matches no catalogue key.
			_descriptions.Add(
				"MegaMatcher",
				new ProductDescription("MegaMatcher Standard SDK", Resources.ProductList_MegaMatcher_Description),
				new ProductDescription("MegaMatcher Extended SDK", Resources.ProductList_MegaMatcher_Extended_Description),
				new ProductDescription("MegaMatcher On Card SDK", Resources.ProductList_MegaMatcher_OnCard_Description)
			);

			// Desktop Product Licenses
			string productName = "MegaMatcher Standard SDK";
			// Standard MegaMatcher list. Each entry pairs a Name with the component names that
			// need it. For example, Images.WSQ lists Fingerprint Client and Palmprint Client.
			// After the license loop at the end, that entry carries the license info for those two
			// names, minus any name for which GetProductInfo returned null.
			_products.Add(
				productName,
				new Product("Media",
					"Fingerprint Capturer",
					"Fingerprint Extractor",
					"Fingerprint Client",
					"Face Capturer",
					"Face Extractor",
					"Face Client",
					"Iris Capturer",
					"Iris Extractor",
					"Iris Client",
					"Palmprint Capturer",
					"Palmprint Client",
					"Voice Capturer",
					"Voice Extractor",
					"Voice Client",
					"Fingerprint Fast Extractor",
					"Face Fast Extractor",
					"Iris Fast Extractor",
					"Voice Fast Extractor"),
				new Product("Devices.FingerScanners",
					"Fingerprint Capturer",
					"Fingerprint Extractor",
					"Fingerprint Client",
					"Fingerprint Fast Extractor"),
				new Product("Biometrics.FingerDetectionBase",
					"Fingerprint Capturer",
					"Fingerprint Extractor",
					"Fingerprint Client",
					"Fingerprint Fast Extractor"),
				new Product("Biometrics.FingerDetection",
					"Fingerprint Capturer",
					"Fingerprint Extractor",
					"Fingerprint Client",
					"Fingerprint Fast Extractor"),
				new Product("SmartCards",
					"Fingerprint Extractor",
					"Fingerprint Client",
					"Face Extractor",
					"Face Client",
					"Iris Extractor",
					"Iris Client",
					"Palmprint Client",
					"Voice Extractor",
					"Voice Client",
					"Fingerprint Fast Extractor",
					"Face Fast Extractor",
					"Iris Fast Extractor",
					"Voice Fast Extractor"),
				new Product("Images.Processing.FFT",
					"Fingerprint Extractor",
					"Fingerprint Client",
					"Palmprint Client",
					"Fingerprint Fast Extractor"),
				new Product("Biometrics.FingerExtractionBase",
					"Fingerprint Extractor",
					"Fingerprint Client",
					"Fingerprint Fast Extractor"),
				new Product("Biometrics.FingerExtraction",
					"Fingerprint Extractor",
					"Fingerprint Client",
					"Fingerprint Fast Extractor"),
				new Product("Biometrics.FingerSegmentsDetectionBase",
					"Fingerprint Extractor",
					"Fingerprint Client",
					"Fingerprint Fast Extractor",
					"Fingerprint Fast Segmenter"),
				new Product("Biometrics.FingerSegmentationBase",
					"Fingerprint Extractor",
					"Fingerprint Client",
					"Fingerprint Fast Extractor",
					"Fingerprint Fast Segmenter"),
				new Product("Biometrics.FingerMatching",
					"Fingerprint Matcher",
					"Fingerprint Fast Matcher"),
				new Product("Biometrics.MatchingFusion",
					"Fingerprint Matcher",
					"Fingerprint Fast Matcher",
					"Face Matcher",
					"Face Fast Matcher",
					"Iris Matcher",
					"Iris Fast Matcher",
					"Palmprint Matcher",
					"Voice Matcher"),
				new Product("Cluster.ClusterNode",
					"Fingerprint Matcher",
					"Fingerprint Fast Matcher",
					"Face Matcher",
					"Face Fast Matcher",
					"Iris Matcher",
					"Iris Fast Matcher",
					"Palmprint Matcher",
					"Voice Matcher"),
				new Product("Biometrics.FingerMatchingFast",
					"Fingerprint Fast Matcher"),
				new Product("Images.WSQ",
					"Fingerprint Client",
					"Palmprint Client"),
				new Product("Images.IHead",
					"Fingerprint Client",
					"Face Client",
					"Iris Client",
					"Palmprint Client"),
				new Product("Images.JPEG2000",
					"Fingerprint Client",
					"Face Client",
					"Iris Client",
					"Palmprint Client"),
				new Product("Images.LosslessJPEG",
					"Fingerprint Client",
					"Face Client",
					"Iris Client",
					"Palmprint Client"),
				new Product("Biometrics.Standards.Base",
					"Fingerprint Client",
					"Face Client",
					"Iris Client",
					"Palmprint Client",
					"Voice Client"),
				new Product("Biometrics.Standards.FingerTemplates",
					"Fingerprint Client"),
				new Product("Biometrics.Standards.FingerCardTemplates",
					"Fingerprint Client"),
				new Product("Biometrics.Standards.Fingers",
					"Fingerprint Client"),
				new Product("Biometrics.Standards.Other",
					"Fingerprint Client",
					"Face Client",
					"Iris Client",
					"Palmprint Client",
					"Voice Client"),
				new Product("Biometrics.FingerDetectionMedium",
					"Fingerprint Client",
					"Fingerprint Fast Extractor"),
				new Product("Biometrics.FingerExtractionMedium",
					"Fingerprint Client",
					"Fingerprint Fast Extractor"),
				new Product("Biometrics.FingerSegmentsDetection",
					"Fingerprint Client",
					"Fingerprint Fast Segmenter"),
				new Product("Biometrics.FingerSegmentation",
					"Fingerprint Client",
					"Fingerprint Fast Segmenter"),
				new Product("Biometrics.FingerQualityAssessmentBase",
					"Fingerprint Client"),
				new Product("Biometrics.FingerQualityAssessment",
					"Fingerprint Client"),
				new Product("BioAPI.Base",
					"Fingerprint Client",
					"Face Client",
					"Iris Client",
					"Palmprint Client",
					"Voice Client"),
				new Product("BioAPI.Fingers",
					"Fingerprint Client"),
				new Product("Devices.Cameras",
					"Face Capturer",
					"Face Extractor",
					"Face Client",
					"Face Fast Extractor"),
				new Product("Biometrics.FaceDetectionBase",
					"Face Capturer",
					"Face Extractor",
					"Face Client",
					"Face Fast Extractor"),
				new Product("Biometrics.FaceDetection",
					"Face Capturer",
					"Face Extractor",
					"Face Client",
					"Face Fast Extractor"),
				new Product("Biometrics.FaceExtractionBase",
					"Face Extractor",
					"Face Client",
					"Face Fast Extractor"),
				new Product("Biometrics.FaceExtraction",
					"Face Extractor",
					"Face Client",
					"Face Fast Extractor"),
				new Product("Biometrics.FaceSegmentsDetectionBase",
					"Face Extractor",
					"Face Client",
					"Face Fast Extractor",
					"Face Fast Token Image"),
				new Product("Biometrics.FaceSegmentationBase",
					"Face Extractor",
					"Face Client",
					"Face Fast Extractor",
					"Face Fast Token Image"),
				new Product("Biometrics.FaceMatching",
					"Face Matcher",
					"Face Fast Matcher"),
				new Product("Biometrics.FaceMatchingFast",
					"Face Fast Matcher"),
				new Product("Biometrics.Standards.Faces",
					"Face Client"),
				new Product("Biometrics.FaceDetectionMedium",
					"Face Client",
					"Face Fast Extractor"),
				new Product("Biometrics.FaceExtractionMedium",
					"Face Client",
					"Face Fast Extractor"),
				new Product("Biometrics.FaceSegmentsDetection",
					"Face Client",
					"Face Fast Token Image"),
				new Product("Biometrics.FaceSegmentation",
					"Face Client",
					"Face Fast Token Image"),
				new Product("Biometrics.FaceQualityAssessmentBase",
					"Face Client",
					"Face Fast Token Image"),
				new Product("Biometrics.FaceQualityAssessment",
					"Face Client",
					"Face Fast Token Image"),
				new Product("BioAPI.Faces",
					"Face Client"),
				new Product("Devices.IrisScanners",
					"Iris Capturer",
					"Iris Extractor",
					"Iris Client",
					"Iris Fast Extractor"),
				new Product("Biometrics.IrisDetectionBase",
					"Iris Capturer",
					"Iris Extractor",
					"Iris Client",
					"Iris Fast Extractor"),
				new Product("Biometrics.IrisDetection",
					"Iris Capturer",
					"Iris Extractor",
					"Iris Client",
					"Iris Fast Extractor"),
				new Product("Biometrics.IrisExtractionBase",
					"Iris Extractor",
					"Iris Client",
					"Iris Fast Extractor"),
				new Product("Biometrics.IrisExtraction",
					"Iris Extractor",
					"Iris Client",
					"Iris Fast Extractor"),
				new Product("Biometrics.IrisSegmentsDetectionBase",
					"Iris Extractor",
					"Iris Client",
					"Iris Fast Extractor"),
				new Product("Biometrics.IrisSegmentationBase",
					"Iris Extractor",
					"Iris Client",
					"Iris Fast Extractor"),
				new Product("Biometrics.IrisMatching",
					"Iris Matcher",
					"Iris Fast Matcher"),
				new Product("Biometrics.IrisMatchingFast",
					"Iris Fast Matcher"),
				new Product("Biometrics.Standards.Irises",
					"Iris Client"),
				new Product("Biometrics.IrisDetectionMedium",
					"Iris Client",
					"Iris Fast Extractor"),
				new Product("Biometrics.IrisExtractionMedium",
					"Iris Client",
					"Iris Fast Extractor"),
				new Product("Biometrics.IrisSegmentsDetection",
					"Iris Client"),
				new Product("Biometrics.IrisSegmentation",
					"Iris Client"),
				new Product("Biometrics.IrisQualityAssessmentBase",
					"Iris Client"),
				new Product("Biometrics.IrisQualityAssessment",
					"Iris Client"),
				new Product("BioAPI.Irises",
					"Iris Client"),
				new Product("Devices.PalmScanners",
					"Palmprint Capturer",
					"Palmprint Client"),
				new Product("Biometrics.PalmDetectionBase",
					"Palmprint Capturer",
					"Palmprint Client"),
				new Product("Biometrics.PalmDetection",
					"Palmprint Capturer",
					"Palmprint Client"),
				new Product("Biometrics.PalmMatching",
					"Palmprint Matcher"),
				new Product("Biometrics.Standards.Palms",
					"Palmprint Client"),
				new Product("Biometrics.Standards.PalmTemplates",
					"Palmprint Client"),
				new Product("Biometrics.PalmDetectionMedium",
					"Palmprint Client"),
				new Product("Biometrics.PalmExtractionBase",
					"Palmprint Client"),
				new Product("Biometrics.PalmExtraction",
					"Palmprint Client"),
				new Product("Biometrics.PalmExtractionMedium",
					"Palmprint Client"),
				new Product("Biometrics.PalmSegmentsDetectionBase",
					"Palmprint Client"),
				new Product("Biometrics.PalmSegmentsDetection",
					"Palmprint Client"),
				new Product("Biometrics.PalmSegmentationBase",
					"Palmprint Client"),
				new Product("Biometrics.PalmSegmentation",
					"Palmprint Client"),
				new Product("Biometrics.PalmQualityAssessmentBase",
					"Palmprint Client"),
				new Product("Biometrics.PalmQualityAssessment",
					"Palmprint Client"),
				new Product("BioAPI.Palms",
					"Palmprint Client"),
				new Product("Devices.Microphones",
					"Voice Capturer",
					"Voice Extractor",
					"Voice Client",
					"Voice Fast Extractor"),
				new Product("Biometrics.VoiceDetectionBase",
					"Voice Capturer",
					"Voice Extractor",
					"Voice Client",
					"Voice Fast Extractor"),
				new Product("Biometrics.VoiceDetection",
					"Voice Capturer",
					"Voice Extractor",
					"Voice Client",
					"Voice Fast Extractor"),
				new Product("Biometrics.VoiceExtractionBase",
					"Voice Extractor",
					"Voice Client",
					"Voice Fast Extractor"),
				new Product("Biometrics.VoiceExtraction",
					"Voice Extractor",
					"Voice Client",
					"Voice Fast Extractor"),
				new Product("Biometrics.VoiceSegmentsDetectionBase",
					"Voice Extractor",
					"Voice Client",
					"Voice Fast Extractor"),
				new Product("Biometrics.VoiceSegmentationBase",
					"Voice Extractor",
					"Voice Client",
					"Voice Fast Extractor"),
				new Product("Biometrics.VoiceMatching",
					"Voice Matcher"),
				new Product("Biometrics.VoiceDetectionMedium",
					"Voice Client",
					"Voice Fast Extractor"),
				new Product("Biometrics.VoiceExtractionMedium",
					"Voice Client",
					"Voice Fast Extractor"),
				new Product("Biometrics.VoiceSegmentsDetection",
					"Voice Client"),
				new Product("Biometrics.VoiceSegmentation",
					"Voice Client"),
				new Product("Biometrics.VoiceQualityAssessmentBase",
					"Voice Client"),
				new Product("Biometrics.VoiceQualityAssessment",
					"Voice Client"),
				new Product("BioAPI.Voices",
					"Voice Client"),
				new Product("Biometrics.FingerDetectionFast",
					"Fingerprint Fast Extractor"),
				new Product("Biometrics.FingerExtractionFast",
					"Fingerprint Fast Extractor"),
				new Product("Biometrics.FingerSegmentsDetectionFast",
					"Fingerprint Fast Segmenter"),
				new Product("Biometrics.FingerSegmentationFast",
					"Fingerprint Fast Segmenter"),
				new Product("Biometrics.FaceDetectionFast",
					"Face Fast Extractor"),
				new Product("Biometrics.FaceExtractionFast",
					"Face Fast Extractor"),
				new Product("Biometrics.FaceSegmentsDetectionFast",
					"Face Fast Token Image"),
				new Product("Biometrics.FaceSegmentationFast",
					"Face Fast Token Image"),
				new Product("Biometrics.FaceQualityAssessmentFast",
					"Face Fast Token Image"),
				new Product("Biometrics.IrisDetectionFast",
					"Iris Fast Extractor"),
				new Product("Biometrics.IrisExtractionFast",
					"Iris Fast Extractor"),
				new Product("Biometrics.VoiceDetectionFast",
					"Voice Fast Extractor"),
				new Product("Biometrics.VoiceExtractionFast",
					"Voice Fast Extractor")
			);

			// productName is reassigned before each Add call, so each list is keyed by the string
			// set just before it. That string must match a description name registered above.
			productName = "MegaMatcher Extended SDK";
			// Extended MegaMatcher list. Besides the entries shared with the Standard list, it has
			// a Cluster.ClusterServer entry with the Cluster component. No other product in this
			// catalogue lists that entry.
			_products.Add(
				productName,
				new Product("Media",
					"Fingerprint Capturer",
					"Fingerprint Extractor",
					"Fingerprint Client",
					"Face Capturer",
					"Face Extractor",
					"Face Client",
					"Iris Capturer",
					"Iris Extractor",
					"Iris Client",
					"Palmprint Capturer",
					"Palmprint Client",
					"Voice Capturer",
					"Voice Extractor",
					"Voice Client",
					"Fingerprint Fast Extractor",
					"Face Fast Extractor",
					"Iris Fast Extractor",
					"Voice Fast Extractor"),
				new Product("Devices.FingerScanners",
					"Fingerprint Capturer",
					"Fingerprint Extractor",
					"Fingerprint Client",
					"Fingerprint Fast Extractor"),
				new Product("Biometrics.FingerDetectionBase",
					"Fingerprint Capturer",
					"Fingerprint Extractor",
					"Fingerprint Client",
					"Fingerprint Fast Extractor"),
				new Product("Biometrics.FingerDetection",
					"Fingerprint Capturer",
					"Fingerprint Extractor",
					"Fingerprint Client",
					"Fingerprint Fast Extractor"),
				new Product("SmartCards",
					"Fingerprint Extractor",
					"Fingerprint Client",
					"Face Extractor",
					"Face Client",
					"Iris Extractor",
					"Iris Client",
					"Palmprint Client",
					"Voice Extractor",
					"Voice Client",
					"Fingerprint Fast Extractor",
					"Face Fast Extractor",
					"Iris Fast Extractor",
					"Voice Fast Extractor"),
				new Product("Images.Processing.FFT",
					"Fingerprint Extractor",
					"Fingerprint Client",
					"Palmprint Client",
					"Fingerprint Fast Extractor"),
				new Product("Biometrics.FingerExtractionBase",
					"Fingerprint Extractor",
					"Fingerprint Client",
					"Fingerprint Fast Extractor"),
				new Product("Biometrics.FingerExtraction",
					"Fingerprint Extractor",
					"Fingerprint Client",
					"Fingerprint Fast Extractor"),
				new Product("Biometrics.FingerSegmentsDetectionBase",
					"Fingerprint Extractor",
					"Fingerprint Client",
					"Fingerprint Fast Extractor",
					"Fingerprint Fast Segmenter"),
				new Product("Biometrics.FingerSegmentationBase",
					"Fingerprint Extractor",
					"Fingerprint Client",
					"Fingerprint Fast Extractor",
					"Fingerprint Fast Segmenter"),
				new Product("Biometrics.FingerMatching",
					"Fingerprint Matcher",
					"Fingerprint Fast Matcher"),
				new Product("Biometrics.MatchingFusion",
					"Fingerprint Matcher",
					"Fingerprint Fast Matcher",
					"Face Matcher",
					"Face Fast Matcher",
					"Iris Matcher",
					"Iris Fast Matcher",
					"Palmprint Matcher",
					"Voice Matcher"),
				new Product("Cluster.ClusterNode",
					"Fingerprint Matcher",
					"Fingerprint Fast Matcher",
					"Face Matcher",
					"Face Fast Matcher",
					"Iris Matcher",
					"Iris Fast Matcher",
					"Palmprint Matcher",
					"Voice Matcher"),
				new Product("Biometrics.FingerMatchingFast",
					"Fingerprint Fast Matcher"),
				new Product("Images.WSQ",
					"Fingerprint Client",
					"Palmprint Client"),
				new Product("Images.IHead",
					"Fingerprint Client",
					"Face Client",
					"Iris Client",
					"Palmprint Client"),
				new Product("Images.JPEG2000",
					"Fingerprint Client",
					"Face Client",
					"Iris Client",
					"Palmprint Client"),
				new Product("Images.LosslessJPEG",
					"Fingerprint Client",
					"Face Client",
					"Iris Client",
					"Palmprint Client"),
				new Product("Biometrics.Standards.Base",
					"Fingerprint Client",
					"Face Client",
					"Iris Client",
					"Palmprint Client",
					"Voice Client"),
				new Product("Biometrics.Standards.FingerTemplates",
					"Fingerprint Client"),
				new Product("Biometrics.Standards.FingerCardTemplates",
					"Fingerprint Client"),
				new Product("Biometrics.Standards.Fingers",
					"Fingerprint Client"),
				new Product("Biometrics.Standards.Other",
					"Fingerprint Client",
					"Face Client",
					"Iris Client",
					"Palmprint Client",
					"Voice Client"),
				new Product("Biometrics.FingerDetectionMedium",
					"Fingerprint Client",
					"Fingerprint Fast Extractor"),
				new Product("Biometrics.FingerExtractionMedium",
					"Fingerprint Client",
					"Fingerprint Fast Extractor"),
				new Product("Biometrics.FingerSegmentsDetection",
					"Fingerprint Client",
					"Fingerprint Fast Segmenter"),
				new Product("Biometrics.FingerSegmentation",
					"Fingerprint Client",
					"Fingerprint Fast Segmenter"),
				new Product("Biometrics.FingerQualityAssessmentBase",
					"Fingerprint Client"),
				new Product("Biometrics.FingerQualityAssessment",
					"Fingerprint Client"),
				new Product("BioAPI.Base",
					"Fingerprint Client",
					"Face Client",
					"Iris Client",
					"Palmprint Client",
					"Voice Client"),
				new Product("BioAPI.Fingers",
					"Fingerprint Client"),
				new Product("Devices.Cameras",
					"Face Capturer",
					"Face Extractor",
					"Face Client",
					"Face Fast Extractor"),
				new Product("Biometrics.FaceDetectionBase",
					"Face Capturer",
					"Face Extractor",
					"Face Client",
					"Face Fast Extractor"),
				new Product("Biometrics.FaceDetection",
					"Face Capturer",
					"Face Extractor",
					"Face Client",
					"Face Fast Extractor"),
				new Product("Biometrics.FaceExtractionBase",
					"Face Extractor",
					"Face Client",
					"Face Fast Extractor"),
				new Product("Biometrics.FaceExtraction",
					"Face Extractor",
					"Face Client",
					"Face Fast Extractor"),
				new Product("Biometrics.FaceSegmentsDetectionBase",
					"Face Extractor",
					"Face Client",
					"Face Fast Extractor",
					"Face Fast Token Image"),
				new Product("Biometrics.FaceSegmentationBase",
					"Face Extractor",
					"Face Client",
					"Face Fast Extractor",
					"Face Fast Token Image"),
				new Product("Biometrics.FaceMatching",
					"Face Matcher",
					"Face Fast Matcher"),
				new Product("Biometrics.FaceMatchingFast",
					"Face Fast Matcher"),
				new Product("Biometrics.Standards.Faces",
					"Face Client"),
				new Product("Biometrics.FaceDetectionMedium",
					"Face Client",
					"Face Fast Extractor"),
				new Product("Biometrics.FaceExtractionMedium",
					"Face Client",
					"Face Fast Extractor"),
				new Product("Biometrics.FaceSegmentsDetection",
					"Face Client",
					"Face Fast Token Image"),
				new Product("Biometrics.FaceSegmentation",
					"Face Client",
					"Face Fast Token Image"),
				new Product("Biometrics.FaceQualityAssessmentBase",
					"Face Client",
					"Face Fast Token Image"),
				new Product("Biometrics.FaceQualityAssessment",
					"Face Client",
					"Face Fast Token Image"),
				new Product("BioAPI.Faces",
					"Face Client"),
				new Product("Devices.IrisScanners",
					"Iris Capturer",
					"Iris Extractor",
					"Iris Client",
					"Iris Fast Extractor"),
				new Product("Biometrics.IrisDetectionBase",
					"Iris Capturer",
					"Iris Extractor",
					"Iris Client",
					"Iris Fast Extractor"),
				new Product("Biometrics.IrisDetection",
					"Iris Capturer",
					"Iris Extractor",
					"Iris Client",
					"Iris Fast Extractor"),
				new Product("Biometrics.IrisExtractionBase",
					"Iris Extractor",
					"Iris Client",
					"Iris Fast Extractor"),
				new Product("Biometrics.IrisExtraction",
					"Iris Extractor",
					"Iris Client",
					"Iris Fast Extractor"),
				new Product("Biometrics.IrisSegmentsDetectionBase",
					"Iris Extractor",
					"Iris Client",
					"Iris Fast Extractor"),
				new Product("Biometrics.IrisSegmentationBase",
					"Iris Extractor",
					"Iris Client",
					"Iris Fast Extractor"),
				new Product("Biometrics.IrisMatching",
					"Iris Matcher",
					"Iris Fast Matcher"),
				new Product("Biometrics.IrisMatchingFast",
					"Iris Fast Matcher"),
				new Product("Biometrics.Standards.Irises",
					"Iris Client"),
				new Product("Biometrics.IrisDetectionMedium",
					"Iris Client",
					"Iris Fast Extractor"),
				new Product("Biometrics.IrisExtractionMedium",
					"Iris Client",
					"Iris Fast Extractor"),
				new Product("Biometrics.IrisSegmentsDetection",
					"Iris Client"),
				new Product("Biometrics.IrisSegmentation",
					"Iris Client"),
				new Product("Biometrics.IrisQualityAssessmentBase",
					"Iris Client"),
				new Product("Biometrics.IrisQualityAssessment",
					"Iris Client"),
				new Product("BioAPI.Irises",
					"Iris Client"),
				new Product("Devices.PalmScanners",
					"Palmprint Capturer",
					"Palmprint Client"),
				new Product("Biometrics.PalmDetectionBase",
					"Palmprint Capturer",
					"Palmprint Client"),
				new Product("Biometrics.PalmDetection",
					"Palmprint Capturer",
					"Palmprint Client"),
				new Product("Biometrics.PalmMatching",
					"Palmprint Matcher"),
				new Product("Biometrics.Standards.Palms",
					"Palmprint Client"),
				new Product("Biometrics.Standards.PalmTemplates",
					"Palmprint Client"),
				new Product("Biometrics.PalmDetectionMedium",
					"Palmprint Client"),
				new Product("Biometrics.PalmExtractionBase",
					"Palmprint Client"),
				new Product("Biometrics.PalmExtraction",
					"Palmprint Client"),
				new Product("Biometrics.PalmExtractionMedium",
					"Palmprint Client"),
				new Product("Biometrics.PalmSegmentsDetectionBase",
					"Palmprint Client"),
				new Product("Biometrics.PalmSegmentsDetection",
					"Palmprint Client"),
				new Product("Biometrics.PalmSegmentationBase",
					"Palmprint Client"),
				new Product("Biometrics.PalmSegmentation",
					"Palmprint Client"),
				new Product("Biometrics.PalmQualityAssessmentBase",
					"Palmprint Client"),
				new Product("Biometrics.PalmQualityAssessment",
					"Palmprint Client"),
				new Product("BioAPI.Palms",
					"Palmprint Client"),
				new Product("Cluster.ClusterServer",
					"Cluster"),
				new Product("Devices.Microphones",
					"Voice Capturer",
					"Voice Extractor",
					"Voice Client",
					"Voice Fast Extractor"),
				new Product("Biometrics.VoiceDetectionBase",
					"Voice Capturer",
					"Voice Extractor",
					"Voice Client",
					"Voice Fast Extractor"),
				new Product("Biometrics.VoiceDetection",
					"Voice Capturer",
					"Voice Extractor",
					"Voice Client",
					"Voice Fast Extractor"),
				new Product("Biometrics.VoiceExtractionBase",
					"Voice Extractor",
					"Voice Client",
					"Voice Fast Extractor"),
				new Product("Biometrics.VoiceExtraction",
					"Voice Extractor",
					"Voice Client",
					"Voice Fast Extractor"),
				new Product("Biometrics.VoiceSegmentsDetectionBase",
					"Voice Extractor",
					"Voice Client",
					"Voice Fast Extractor"),
				new Product("Biometrics.VoiceSegmentationBase",
					"Voice Extractor",
					"Voice Client",
					"Voice Fast Extractor"),
				new Product("Biometrics.VoiceMatching",
					"Voice Matcher"),
				new Product("Biometrics.VoiceDetectionMedium",
					"Voice Client",
					"Voice Fast Extractor"),
				new Product("Biometrics.VoiceExtractionMedium",
					"Voice Client",
					"Voice Fast Extractor"),
				new Product("Biometrics.VoiceSegmentsDetection",
					"Voice Client"),
				new Product("Biometrics.VoiceSegmentation",
					"Voice Client"),
				new Product("Biometrics.VoiceQualityAssessmentBase",
					"Voice Client"),
				new Product("Biometrics.VoiceQualityAssessment",
					"Voice Client"),
				new Product("BioAPI.Voices",
					"Voice Client"),
				new Product("Biometrics.FingerDetectionFast",
					"Fingerprint Fast Extractor"),
				new Product("Biometrics.FingerExtractionFast",
					"Fingerprint Fast Extractor"),
				new Product("Biometrics.FingerSegmentsDetectionFast",
					"Fingerprint Fast Segmenter"),
				new Product("Biometrics.FingerSegmentationFast",
					"Fingerprint Fast Segmenter"),
				new Product("Biometrics.FaceDetectionFast",
					"Face Fast Extractor"),
				new Product("Biometrics.FaceExtractionFast",
					"Face Fast Extractor"),
				new Product("Biometrics.FaceSegmentsDetectionFast",
					"Face Fast Token Image"),
				new Product("Biometrics.FaceSegmentationFast",
					"Face Fast Token Image"),
				new Product("Biometrics.FaceQualityAssessmentFast",
					"Face Fast Token Image"),
				new Product("Biometrics.IrisDetectionFast",
					"Iris Fast Extractor"),
				new Product("Biometrics.IrisExtractionFast",
					"Iris Fast Extractor"),
				new Product("Biometrics.VoiceDetectionFast",
					"Voice Fast Extractor"),
				new Product("Biometrics.VoiceExtractionFast",
					"Voice Fast Extractor")
			);

			// Key for the third MegaMatcher description registered at the top of the constructor.
			productName = "MegaMatcher On Card SDK";
			// Every entry here lists only Card Extractor component names. So the licenses resolved
			// for this product differ from the two desktop MegaMatcher lists, even where entry
			// names such as Media or SmartCards are the same.
			_products.Add(
				productName,
				new Product("Media",
					"Fingerprint Card Extractor",
					"Face Card Extractor",
					"Iris Card Extractor"),
				new Product("SmartCards",
					"Fingerprint Card Extractor",
					"Face Card Extractor",
					"Iris Card Extractor"),
				new Product("Devices.FingerScanners",
					"Fingerprint Card Extractor"),
				new Product("Biometrics.Standards.FingerCardTemplates",
					"Fingerprint Card Extractor"),
				new Product("Biometrics.FingerDetectionBase",
					"Fingerprint Card Extractor"),
				new Product("Biometrics.FingerExtractionBase",
					"Fingerprint Card Extractor"),
				new Product("Biometrics.FingerSegmentsDetectionBase",
					"Fingerprint Card Extractor"),
				new Product("Biometrics.FingerSegmentationBase",
					"Fingerprint Card Extractor"),
				new Product("Biometrics.FingerQualityAssessmentBase",
					"Fingerprint Card Extractor"),
				new Product("Devices.Cameras",
					"Face Card Extractor"),
				new Product("Biometrics.FaceDetectionBase",
					"Face Card Extractor"),
				new Product("Biometrics.FaceExtractionBase",
					"Face Card Extractor"),
				new Product("Biometrics.FaceSegmentsDetectionBase",
					"Face Card Extractor"),
				new Product("Biometrics.FaceSegmentationBase",
					"Face Card Extractor"),
				new Product("Devices.IrisScanners",
					"Iris Card Extractor"),
				new Product("Biometrics.IrisDetectionBase",
					"Iris Card Extractor"),
				new Product("Biometrics.IrisExtractionBase",
					"Iris Card Extractor"),
				new Product("Biometrics.IrisSegmentsDetectionBase",
					"Iris Card Extractor"),
				new Product("Biometrics.IrisSegmentationBase",
					"Iris Card Extractor")
			);

			// VeriFinger group: two descriptions whose names are the keys of the next two Add
			// calls.
			_descriptions.Add(
				"VeriFinger",
				new ProductDescription("VeriFinger Standard SDK", Resources.ProductList_VeriFinger_Description),
				new ProductDescription("VeriFinger Extended SDK", Resources.ProductList_VeriFinger_Extended_Description)
			);

			// Desktop Product Licenses
			productName = "VeriFinger Standard SDK";
			// Each entry in this Standard list names exactly one component. FingerMatching,
			// MatchingFusion and ClusterNode name Fingerprint Matcher, and every other entry names
			// Fingerprint Extractor.
			_products.Add(
				productName,
				new Product("Media",
					"Fingerprint Extractor"),
				new Product("SmartCards",
					"Fingerprint Extractor"),
				new Product("Images.Processing.FFT",
					"Fingerprint Extractor"),
				new Product("Devices.FingerScanners",
					"Fingerprint Extractor"),
				new Product("Biometrics.FingerDetectionBase",
					"Fingerprint Extractor"),
				new Product("Biometrics.FingerDetection",
					"Fingerprint Extractor"),
				new Product("Biometrics.FingerExtractionBase",
					"Fingerprint Extractor"),
				new Product("Biometrics.FingerExtraction",
					"Fingerprint Extractor"),
				new Product("Biometrics.FingerSegmentsDetectionBase",
					"Fingerprint Extractor"),
				new Product("Biometrics.FingerSegmentationBase",
					"Fingerprint Extractor"),
				new Product("Biometrics.FingerMatching",
					"Fingerprint Matcher"),
				new Product("Biometrics.MatchingFusion",
					"Fingerprint Matcher"),
				new Product("Cluster.ClusterNode",
					"Fingerprint Matcher")
			);

			productName = "VeriFinger Extended SDK";
			// The Extended list adds Fingerprint Capturer and Fingerprint Client to the capture
			// and detection entries. It also brings in image, standards, quality and BioAPI
			// entries that list only Fingerprint Client.
			_products.Add(
				productName,
				new Product("Media",
					"Fingerprint Capturer",
					"Fingerprint Extractor",
					"Fingerprint Client"),
				new Product("Devices.FingerScanners",
					"Fingerprint Capturer",
					"Fingerprint Extractor",
					"Fingerprint Client"),
				new Product("Biometrics.FingerDetectionBase",
					"Fingerprint Capturer",
					"Fingerprint Extractor",
					"Fingerprint Client"),
				new Product("Biometrics.FingerDetection",
					"Fingerprint Capturer",
					"Fingerprint Extractor",
					"Fingerprint Client"),
				new Product("SmartCards",
					"Fingerprint Extractor",
					"Fingerprint Client"),
				new Product("Images.Processing.FFT",
					"Fingerprint Extractor",
					"Fingerprint Client"),
				new Product("Biometrics.FingerExtractionBase",
					"Fingerprint Extractor",
					"Fingerprint Client"),
				new Product("Biometrics.FingerExtraction",
					"Fingerprint Extractor",
					"Fingerprint Client"),
				new Product("Biometrics.FingerSegmentsDetectionBase",
					"Fingerprint Extractor",
					"Fingerprint Client"),
				new Product("Biometrics.FingerSegmentationBase",
					"Fingerprint Extractor",
					"Fingerprint Client"),
				new Product("Biometrics.FingerMatching",
					"Fingerprint Matcher"),
				new Product("Biometrics.MatchingFusion",
					"Fingerprint Matcher"),
				new Product("Cluster.ClusterNode",
					"Fingerprint Matcher"),
				new Product("Images.WSQ",
					"Fingerprint Client"),
				new Product("Images.IHead",
					"Fingerprint Client"),
				new Product("Images.JPEG2000",
					"Fingerprint Client"),
				new Product("Images.LosslessJPEG",
					"Fingerprint Client"),
				new Product("Biometrics.Standards.Base",
					"Fingerprint Client"),
				new Product("Biometrics.Standards.FingerTemplates",
					"Fingerprint Client"),
				new Product("Biometrics.Standards.FingerCardTemplates",
					"Fingerprint Client"),
				new Product("Biometrics.Standards.Fingers",
					"Fingerprint Client"),
				new Product("Biometrics.Standards.Other",
					"Fingerprint Client"),
				new Product("Biometrics.FingerDetectionMedium",
					"Fingerprint Client"),
				new Product("Biometrics.FingerExtractionMedium",
					"Fingerprint Client"),
				new Product("Biometrics.FingerSegmentsDetection",
					"Fingerprint Client"),
				new Product("Biometrics.FingerSegmentation",
					"Fingerprint Client"),
				new Product("Biometrics.FingerQualityAssessmentBase",
					"Fingerprint Client"),
				new Product("Biometrics.FingerQualityAssessment",
					"Fingerprint Client"),
				new Product("BioAPI.Base",
					"Fingerprint Client"),
				new Product("BioAPI.Fingers",
					"Fingerprint Client")
			);
			// VeriLook group. Its two description names are the keys of the two face lists that
			// follow.
			_descriptions.Add(
				"VeriLook",
				new ProductDescription("VeriLook Standard SDK", Resources.ProductList_VeriLook_Description),
				new ProductDescription("VeriLook Extended SDK", Resources.ProductList_VeriLook_Extended_Description)
			);

			// Desktop Product Licenses
			productName = "VeriLook Standard SDK";
			// Same layout as the VeriFinger Standard list, with face names. Matching, fusion and
			// cluster entries name Face Matcher, and all other entries name Face Extractor.
			_products.Add(
				productName,
				new Product("Media",
					"Face Extractor"),
				new Product("SmartCards",
					"Face Extractor"),
				new Product("Devices.Cameras",
					"Face Extractor"),
				new Product("Biometrics.FaceDetectionBase",
					"Face Extractor"),
				new Product("Biometrics.FaceDetection",
					"Face Extractor"),
				new Product("Biometrics.FaceExtractionBase",
					"Face Extractor"),
				new Product("Biometrics.FaceExtraction",
					"Face Extractor"),
				new Product("Biometrics.FaceSegmentsDetectionBase",
					"Face Extractor"),
				new Product("Biometrics.FaceSegmentationBase",
					"Face Extractor"),
				new Product("Biometrics.FaceMatching",
					"Face Matcher"),
				new Product("Biometrics.MatchingFusion",
					"Face Matcher"),
				new Product("Cluster.ClusterNode",
					"Face Matcher")
			);

			productName = "VeriLook Extended SDK";
			// The Extended face list adds Face Capturer to the camera and detection entries and
			// Face Client to most entries. It also adds image, standards, quality and BioAPI
			// entries that carry only Face Client.
			_products.Add(
				productName,
				new Product("Media",
					"Face Capturer",
					"Face Extractor",
					"Face Client"),
				new Product("Devices.Cameras",
					"Face Capturer",
					"Face Extractor",
					"Face Client"),
				new Product("Biometrics.FaceDetectionBase",
					"Face Capturer",
					"Face Extractor",
					"Face Client"),
				new Product("Biometrics.FaceDetection",
					"Face Capturer",
					"Face Extractor",
					"Face Client"),
				new Product("SmartCards",
					"Face Extractor",
					"Face Client"),
				new Product("Biometrics.FaceExtractionBase",
					"Face Extractor",
					"Face Client"),
				new Product("Biometrics.FaceExtraction",
					"Face Extractor",
					"Face Client"),
				new Product("Biometrics.FaceSegmentsDetectionBase",
					"Face Extractor",
					"Face Client"),
				new Product("Biometrics.FaceSegmentationBase",
					"Face Extractor",
					"Face Client"),
				new Product("Biometrics.FaceMatching",
					"Face Matcher"),
				new Product("Biometrics.MatchingFusion",
					"Face Matcher"),
				new Product("Cluster.ClusterNode",
					"Face Matcher"),
				new Product("Images.IHead",
					"Face Client"),
				new Product("Images.JPEG2000",
					"Face Client"),
				new Product("Images.LosslessJPEG",
					"Face Client"),
				new Product("Biometrics.Standards.Base",
					"Face Client"),
				new Product("Biometrics.Standards.Faces",
					"Face Client"),
				new Product("Biometrics.Standards.Other",
					"Face Client"),
				new Product("Biometrics.FaceDetectionMedium",
					"Face Client"),
				new Product("Biometrics.FaceExtractionMedium",
					"Face Client"),
				new Product("Biometrics.FaceSegmentsDetection",
					"Face Client"),
				new Product("Biometrics.FaceSegmentation",
					"Face Client"),
				new Product("Biometrics.FaceQualityAssessmentBase",
					"Face Client"),
				new Product("Biometrics.FaceQualityAssessment",
					"Face Client"),
				new Product("BioAPI.Base",
					"Face Client"),
				new Product("BioAPI.Faces",
					"Face Client")
			);

			// VeriEye group. Its two description names are the keys of the two iris lists that
			// follow.
			_descriptions.Add(
				"VeriEye",
				new ProductDescription("VeriEye Standard SDK", Resources.ProductList_VeriEye_Description),
				new ProductDescription("VeriEye Extended SDK", Resources.ProductList_VeriEye_Extended_Description)
			);

			// Desktop Product Licenses
			productName = "VeriEye Standard SDK";
			// Each entry names one component: Iris Matcher for the matching, fusion and cluster
			// entries, and Iris Extractor for the rest.
			_products.Add(
				productName,
				new Product("Media",
					"Iris Extractor"),
				new Product("SmartCards",
					"Iris Extractor"),
				new Product("Devices.IrisScanners",
					"Iris Extractor"),
				new Product("Biometrics.IrisDetectionBase",
					"Iris Extractor"),
				new Product("Biometrics.IrisDetection",
					"Iris Extractor"),
				new Product("Biometrics.IrisExtractionBase",
					"Iris Extractor"),
				new Product("Biometrics.IrisExtraction",
					"Iris Extractor"),
				new Product("Biometrics.IrisSegmentsDetectionBase",
					"Iris Extractor"),
				new Product("Biometrics.IrisSegmentationBase",
					"Iris Extractor"),
				new Product("Biometrics.IrisMatching",
					"Iris Matcher"),
				new Product("Biometrics.MatchingFusion",
					"Iris Matcher"),
				new Product("Cluster.ClusterNode",
					"Iris Matcher")
			);

			productName = "VeriEye Extended SDK";
			// Unlike the VeriFinger, VeriLook and VeriSpeak extended lists, this one names no
			// Capturer component. The entries add Iris Client next to Iris Extractor instead.
			_products.Add(
				productName,
				new Product("Media",
					"Iris Extractor",
					"Iris Client"),
				new Product("SmartCards",
					"Iris Extractor",
					"Iris Client"),
				new Product("Devices.IrisScanners",
					"Iris Extractor",
					"Iris Client"),
				new Product("Biometrics.IrisDetectionBase",
					"Iris Extractor",
					"Iris Client"),
				new Product("Biometrics.IrisDetection",
					"Iris Extractor",
					"Iris Client"),
				new Product("Biometrics.IrisExtractionBase",
					"Iris Extractor",
					"Iris Client"),
				new Product("Biometrics.IrisExtraction",
					"Iris Extractor",
					"Iris Client"),
				new Product("Biometrics.IrisSegmentsDetectionBase",
					"Iris Extractor",
					"Iris Client"),
				new Product("Biometrics.IrisSegmentationBase",
					"Iris Extractor",
					"Iris Client"),
				new Product("Biometrics.IrisMatching",
					"Iris Matcher"),
				new Product("Biometrics.MatchingFusion",
					"Iris Matcher"),
				new Product("Cluster.ClusterNode",
					"Iris Matcher"),
				new Product("Images.IHead",
					"Iris Client"),
				new Product("Images.JPEG2000",
					"Iris Client"),
				new Product("Images.LosslessJPEG",
					"Iris Client"),
				new Product("Biometrics.Standards.Base",
					"Iris Client"),
				new Product("Biometrics.Standards.Irises",
					"Iris Client"),
				new Product("Biometrics.Standards.Other",
					"Iris Client"),
				new Product("Biometrics.IrisDetectionMedium",
					"Iris Client"),
				new Product("Biometrics.IrisExtractionMedium",
					"Iris Client"),
				new Product("Biometrics.IrisSegmentsDetection",
					"Iris Client"),
				new Product("Biometrics.IrisSegmentation",
					"Iris Client"),
				new Product("Biometrics.IrisQualityAssessmentBase",
					"Iris Client"),
				new Product("Biometrics.IrisQualityAssessment",
					"Iris Client"),
				new Product("BioAPI.Base",
					"Iris Client"),
				new Product("BioAPI.Irises",
					"Iris Client")
			);

			// VeriSpeak group. Its two description names are the keys of the two voice lists that
			// follow.
			_descriptions.Add(
				"VeriSpeak",
				new ProductDescription("VeriSpeak Standard SDK", Resources.ProductList_VeriSpeak_Description),
				new ProductDescription("VeriSpeak Extended SDK", Resources.ProductList_VeriSpeak_Extended_Description)
			);

			// Desktop Product Licenses
			productName = "VeriSpeak Standard SDK";
			// Each entry names one component: Voice Matcher for the matching, fusion and cluster
			// entries, and Voice Extractor for the rest.
			_products.Add(
				productName,
				new Product("Media",
					"Voice Extractor"),
				new Product("SmartCards",
					"Voice Extractor"),
				new Product("Devices.Microphones",
					"Voice Extractor"),
				new Product("Biometrics.VoiceDetectionBase",
					"Voice Extractor"),
				new Product("Biometrics.VoiceDetection",
					"Voice Extractor"),
				new Product("Biometrics.VoiceExtractionBase",
					"Voice Extractor"),
				new Product("Biometrics.VoiceExtraction",
					"Voice Extractor"),
				new Product("Biometrics.VoiceSegmentsDetectionBase",
					"Voice Extractor"),
				new Product("Biometrics.VoiceSegmentationBase",
					"Voice Extractor"),
				new Product("Biometrics.VoiceMatching",
					"Voice Matcher"),
				new Product("Biometrics.MatchingFusion",
					"Voice Matcher"),
				new Product("Cluster.ClusterNode",
					"Voice Matcher")
			);

			productName = "VeriSpeak Extended SDK";
			// The Extended voice list adds Voice Capturer to the microphone and detection entries
			// and Voice Client to most entries. It has no Images entries, unlike the other
			// extended lists.
			_products.Add(
				productName,
				new Product("Media",
					"Voice Capturer",
					"Voice Extractor",
					"Voice Client"),
				new Product("Devices.Microphones",
					"Voice Capturer",
					"Voice Extractor",
					"Voice Client"),
				new Product("Biometrics.VoiceDetectionBase",
					"Voice Capturer",
					"Voice Extractor",
					"Voice Client"),
				new Product("Biometrics.VoiceDetection",
					"Voice Capturer",
					"Voice Extractor",
					"Voice Client"),
				new Product("SmartCards",
					"Voice Extractor",
					"Voice Client"),
				new Product("Biometrics.VoiceExtractionBase",
					"Voice Extractor",
					"Voice Client"),
				new Product("Biometrics.VoiceExtraction",
					"Voice Extractor",
					"Voice Client"),
				new Product("Biometrics.VoiceSegmentsDetectionBase",
					"Voice Extractor",
					"Voice Client"),
				new Product("Biometrics.VoiceSegmentationBase",
					"Voice Extractor",
					"Voice Client"),
				new Product("Biometrics.VoiceMatching",
					"Voice Matcher"),
				new Product("Biometrics.MatchingFusion",
					"Voice Matcher"),
				new Product("Cluster.ClusterNode",
					"Voice Matcher"),
				new Product("Biometrics.Standards.Base",
					"Voice Client"),
				new Product("Biometrics.Standards.Other",
					"Voice Client"),
				new Product("Biometrics.VoiceDetectionMedium",
					"Voice Client"),
				new Product("Biometrics.VoiceExtractionMedium",
					"Voice Client"),
				new Product("Biometrics.VoiceSegmentsDetection",
					"Voice Client"),
				new Product("Biometrics.VoiceSegmentation",
					"Voice Client"),
				new Product("Biometrics.VoiceQualityAssessmentBase",
					"Voice Client"),
				new Product("Biometrics.VoiceQualityAssessment",
					"Voice Client"),
				new Product("BioAPI.Base",
					"Voice Client"),
				new Product("BioAPI.Voices",
					"Voice Client")
			);

			// A single description in this group, keyed to the product list below.
			_descriptions.Add(
				"SentiVeillance",
				new ProductDescription("SentiVeillance SDK", Resources.ProductList_Survellance_Description)
			);

			// Desktop Product Licenses
			productName = "SentiVeillance SDK";
			// Several entry names occur twice here, once with the SentiVeillance component and
			// once with SentiVeillance10; Devices.Cameras appears twice with SentiVeillance.
			// GetComponents(string[]) folds same-named entries into one. A caller using it
			// therefore sees one entry per name whose components include both names.
			_products.Add(
				productName,
				new Product("Devices.Cameras",
					"SentiVeillance"),
				new Product("Surveillance",
					"SentiVeillance"),
				new Product("Biometrics.FaceDetectionBase",
					"SentiVeillance"),
				new Product("Biometrics.FaceDetection",
					"SentiVeillance"),
				new Product("Biometrics.FaceExtractionBase",
					"SentiVeillance"),
				new Product("Biometrics.FaceExtraction",
					"SentiVeillance"),
				new Product("Biometrics.FaceSegmentsDetection",
					"SentiVeillance"),
				new Product("Biometrics.FaceMatching",
					"SentiVeillance"),
				new Product("Devices.Cameras",
					"SentiVeillance"),
				new Product("SentiVeillance",
					"SentiVeillance10"),
				new Product("SentiVeillance10",
					"SentiVeillance10"),
				new Product("Biometrics.FaceDetectionBase",
					"SentiVeillance10"),
				new Product("Biometrics.FaceDetection",
					"SentiVeillance10"),
				new Product("Biometrics.FaceExtractionBase",
					"SentiVeillance10"),
				new Product("Biometrics.FaceExtraction",
					"SentiVeillance10"),
				new Product("Biometrics.FaceSegmentsDetection",
					"SentiVeillance10"),
				new Product("Biometrics.FaceMatching",
					"SentiVeillance10")
			);

			_descriptions.Add(
				"SentiGaze",
				new ProductDescription("SentiGaze SDK", Resources.ProductList_SentiGaze_Description)
			);

			// Desktop Product Licenses
			productName = "SentiGaze SDK";
			// Three entries, each listing the single SentiGaze component name.
			_products.Add(
				productName,
				new Product("Media",
					"SentiGaze"),
				new Product("Devices.Cameras",
					"SentiGaze"),
				new Product("SentiGaze",
					"SentiGaze")
			);

			_descriptions.Add(
				"NCheck",
				new ProductDescription("NCheck Finger Attendance", Resources.ProductList_NCheck_Description)
			);

			// Desktop Product Licenses
			productName = "NCheck Finger Attendance";
			// Every entry lists the VeriFinger component name, not the Fingerprint names used by
			// the SDK lists. Its licenses therefore come from that one name.
			_products.Add(
				productName,
				new Product("Devices.FingerScanners",
					"VeriFinger"),
				new Product("SmartCards",
					"VeriFinger"),
				new Product("Biometrics.FingerDetectionBase",
					"VeriFinger"),
				new Product("Biometrics.FingerDetection",
					"VeriFinger"),
				new Product("Biometrics.FingerExtractionBase",
					"VeriFinger"),
				new Product("Biometrics.FingerExtraction",
					"VeriFinger"),
				new Product("Biometrics.FingerMatching",
					"VeriFinger")
			);

			// Resolves licenses only after the whole catalogue exists. The loop writes only into
			// each entry's Licenses list, never into _products itself, so the key enumeration is
			// not disturbed.
			foreach (var key in _products.Keys)
			{
				// Entries that share a name across products are separate Product objects. Each one
				// gets its own licenses from its own component names.
				foreach (var product in _products[key])
				{
					// Each component name is looked up with the default NOSFamily value. Names for
					// which GetProductInfo returns null are dropped, so an entry can end up with
					// fewer licenses than component names, or none. For example, Images.WSQ with
					// two names yields at most two license objects.
					product.Licenses.AddRange(product.Components.Select(x => NLicenseProductInfoEx.GetProductInfo(x, default(NOSFamily))).Where(x => x != null));
				}
			}
		}

		/// <summary>
		/// Returns the catalogue's product keys as a new array. These are the strings a caller
		/// passes to either GetComponents overload.
		/// </summary>
		public static string[] GetProducts()
		{
			// Lazy creation, repeated in each public method. Whichever method runs first builds
			// the full catalogue, and the instance then stays in the static field for later calls.
			if (_productList == null)
				_productList = new ProductList();

			// Projects the Key of each pair the collection yields. ToArray builds a fresh array,
			// so changing it leaves the catalogue's keys as they are.
			return _productList._products.Select(productName => productName.Key).ToArray();
		}

		public static ProductDescription[] GetProductDescriptions()
		{
			// Same lazy build as in GetProducts, needed because this may be the first call made.
			if (_productList == null)
				_productList = new ProductList();

			// ToArray copies the descriptions into a new array, so a caller cannot add or remove
			// catalogue descriptions through it.
			return _productList._descriptions.ToArray();
		}

		/// <summary>
		/// First adds a blank entry for every entry of every product, then swaps in the chosen
		/// product's own entries. Entry names that the chosen product lacks stay in the result as
		/// blank entries. A blank entry's only component name is the empty string, and the
		/// constructor's license loop never ran on it.
		/// </summary>
		public static Product[] GetComponents(string product)
		{
			// Needed before the loops below read _productList._products. GetComponents(string[])
			// reaches this method too and depends on the same check.
			if (_productList == null)
				_productList = new ProductList();

			// Filled in two passes: blank entries for all products first, then the chosen
			// product's real entries.
			var components = new List<Product>();

			// Get All components from all Products
			foreach (var key in _productList._products)
			{
				// Adds one blank entry per entry of every product without merging names. A name
				// used by several products, such as Media, therefore gets several blank entries
				// here.
				components.AddRange(key.Value.Select(component => new Product(component.Name, string.Empty)));
			}

			// The indexer fetches the chosen product's entry list by its key. Each of those
			// entries then takes the place of one blank entry with the same name.
			foreach (var component in _productList._products[product])
			{
				// Copies the loop variable into a local that the Find predicate below captures and
				// reads during the same iteration.
				var tempComponent = component;

				// Find returns the first entry with this name in list order. Blank entries come
				// before the real ones appended below. The first pass made a blank entry for every
				// entry of this product, so a blank entry with the name is always left to match.
				var oldComponent = components.Find(x => x.Name == tempComponent.Name);
				if (oldComponent != null)
					components.Remove(oldComponent);

				// This adds the catalogue instance itself, not a copy. A caller that changes it
				// changes the shared catalogue; GetComponents(string[]) merges into copies.
				components.Add(component);
			}

			// Remaining blank entries come first, followed by the chosen product's entries in the
			// order the collection yields them.
			return components.ToArray();
		}

		/// <summary>
		/// Gathers the distinct license objects held by the given entries in first-seen order:
		/// entries in array order, and each entry's Licenses in list order. For example, entries
		/// with licenses [L1, L2] and [L2, L3] give [L1, L2, L3]. An empty array gives an empty
		/// result, and a null array throws.
		/// </summary>
		public static NLicenseProductInfoEx[] GetLicenses(Product[] components)
		{
			if (_productList == null)
				_productList = new ProductList();

			// This list is both the result and the record of licenses already seen, which the
			// query's where clause checks.
			var licenseNames = new List<NLicenseProductInfoEx>();

			// The query is deferred, so the where clause runs for each item as the foreach pulls
			// it, after earlier items were added to licenseNames. That is what lets a license held
			// by two entries pass only once. Contains scans the list each time, so the work grows
			// with the square of the license count.
			foreach (var license in from aKeyValues in from component in components
														from licenseName in component.Licenses
														select new { component, licenseName }
						where !licenseNames.Contains(aKeyValues.licenseName)
						select aKeyValues.licenseName
						)
			{
				licenseNames.Add(license);
			}
			// Returns a new array whose elements are the license objects taken from the entries,
			// not copies of them.
			return licenseNames.ToArray();
		}

		/// <summary>
		/// Merges several products into one entry per name. It copies the first entry seen for each
		/// name and folds later same-named entries into that copy. It then removes repeated
		/// component names and licenses. For example, Media entries with [Face Extractor] and [Face
		/// Extractor, Face Client] end as one Media entry with [Face Extractor, Face Client]. An
		/// empty array gives an empty result.
		/// </summary>
		public static Product[] GetComponents(string[] products)
		{
			if (_productList == null)
				_productList = new ProductList();

			// Holds only copies made in this method, one per entry name, because a new entry is
			// added only when Find finds none. All merge writes go to these copies.
			var components = new List<Product>();

			// Merge all components from selected products
			foreach (var product in products)
			{
				// Each call rebuilds the blank-plus-real list for that product. The same entry
				// name can therefore arrive several times within one product and again from other
				// products.
				foreach (var component in GetComponents(product))
				{
					var tempComponent = component;

					// Merging is done by entry name. The first product that has a name adds a copy
					// of that instance. Each later product with the same name adds its component
					// names and licenses onto the copy already in the list.
					Product found = components.Find(x => x.Name == tempComponent.Name);

					if (found == null)
					{
						// The copy reuses the component array but gets a new license list. This
						// method never writes into a Components array; it only assigns new arrays.
						// Passing the existing array therefore leaves the catalogue's array
						// untouched by the merge.
						components.Add(new Product(component.Name, component.Components) { Licenses = new List<NLicenseProductInfoEx>(component.Licenses) });
					}
					else
					{
						// The instances returned by GetComponents(string) for a chosen product are
						// the same objects stored in the catalogue, so only the copies are written
						// to here.
						List<string> newListComponent = new List<string>(found.Components);
						// Appends without checking for repeats. A name present in both lists
						// appears twice until the final pass removes it.
						newListComponent.AddRange(component.Components);
						// Assigns a new array instead of writing into the old one. The old array
						// may still belong to a catalogue entry.
						found.Components = newListComponent.ToArray();
						// Writes into the copy's own license list, created when the copy was
						// added. Repeats are removed in the final pass.
						found.Licenses.AddRange(component.Licenses);
					}
				}
			}

			// Final pass over the merged copies: removes repeated component names and repeated
			// licenses, keeping first-seen order.
			foreach (var component in components)
			{
				// A fresh list per entry that serves as both output and seen-set for the query
				// below.
				var newList = new List<string>();

				// Deferred evaluation again lets the where clause see names already added. For
				// example, [Face Client, Face Extractor, Face Client] becomes [Face Client, Face
				// Extractor]. An empty string from a blank entry is kept once, like any other
				// name.
				foreach (var licenseName in from licenseName in component.Components
											where !newList.Contains(licenseName)
											select licenseName
					)
				{
					newList.Add(licenseName);
				}
				// Replaces the array instead of editing it, in keeping with the rule that this
				// method never writes into a Components array.
				component.Components = newList.ToArray();

				var newLicenseList = new List<NLicenseProductInfoEx>();

				// Same first-seen filtering for licenses, using the equality that List.Contains
				// applies to NLicenseProductInfoEx.
				foreach (var license in from license in component.Licenses
										 where !newLicenseList.Contains(license)
										 select license)
				{
					newLicenseList.Add(license);
				}
				// Swaps in the filtered list in place of the one that collected licenses during
				// merging.
				component.Licenses = newLicenseList;
			}

			// Returns a new array over the merged copies. Changing an entry's Components or
			// Licenses here does not alter the catalogue's stored entries. The license objects
			// themselves are shared with the catalogue.
			return components.ToArray();
		}
	}
}
