/*
 * Defines data contract classes that a serializer fills from incoming data: RootObject gathers
 * lists of displacement, model-name, model-year and product entries plus a user context, while
 * separate classes describe models, figures, figure hotspots, parts and part costs. Only members
 * marked DataMember are read or written, each under its property name since no Name is given, so
 * renaming a property changes the key it binds to. Members absent from the data keep their
 * defaults: null for strings and lists, zero for ints, false for bools.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ypbrowser
{
    /// <summary>
    /// Each displacement entry carries a productId, as do the model-year and product entries.
    /// </summary>
    [DataContract]
    public class DisplacementDataCollection
    {
        [DataMember]
        public string displacement { get; set; }

        [DataMember]
        public string displacementType { get; set; }

        [DataMember]
        public string productId { get; set; }
    }

    [DataContract]
    public class ModelYearDataCollection
    {
        [DataMember]
        public string modelYear { get; set; }

        [DataMember]
        public string productId { get; set; }
    }

    [DataContract]
    public class ProductDataCollection
    {
        [DataMember]
        public string modelLabelSearchId { get; set; }

        [DataMember]
        public string modelNameSearchId { get; set; }

        [DataMember]
        public string productId { get; set; }

        [DataMember]
        public string vinNoSearchId { get; set; }
    }

    /// <summary>
    /// Settings returned alongside the lists; greyModelSign, stockDisplay and useProdCategory are
    /// bools and pickListPartCnt an int, so data for them must be of those types to deserialize.
    /// </summary>
    [DataContract]
    public class UserContext
    {
        [DataMember]
        public string cataPBaseCode { get; set; }

        [DataMember]
        public string currencyCode { get; set; }

        [DataMember]
        public string destGroupCode { get; set; }

        [DataMember]
        public string destination { get; set; }

        [DataMember]
        public string domOvsId { get; set; }

        [DataMember]
        public bool greyModelSign { get; set; }

        [DataMember]
        public int pickListPartCnt { get; set; }

        [DataMember]
        public string priceDisplayType { get; set; }

        [DataMember]
        public bool stockDisplay { get; set; }

        [DataMember]
        public bool useProdCategory { get; set; }

        [DataMember]
        public string userGroupCode { get; set; }
    }

    /// <summary>
    /// Top-level object; each list stays null, not empty, when the data omits it.
    /// </summary>
    [DataContract]
    public class RootObject
    {
        [DataMember]
        public List<DisplacementDataCollection> displacementDataCollection { get; set; }

        [DataMember]
        public List<ModelNameDataCollection> modelNameDataCollection { get; set; }

        [DataMember]
        public List<ModelYearDataCollection> modelYearDataCollection { get; set; }

        [DataMember]
        public List<ProductDataCollection> productDataCollection { get; set; }

        [DataMember]
        public UserContext userContext { get; set; }
    }

    /// <summary>
    /// Has no DataMember members, so any content for these entries is dropped and each element
    /// deserializes as an empty object; only the list's length survives.
    /// </summary>
    [DataContract]
    public class ModelNameDataCollection
    {
    }

    /// <summary>
    /// Describes one model variant with names, color, picture reference and release year-month;
    /// vinNoSearch is a bool flag rather than an id like the search ids in ProductDataCollection.
    /// </summary>
    [DataContract]
    public class ModelDataCollection
    {
        [DataMember]
        public string calledCode { get; set; }

        [DataMember]
        public string colorName { get; set; }

        [DataMember]
        public string colorType { get; set; }

        [DataMember]
        public string modelBaseCode { get; set; }

        [DataMember]
        public string modelComment { get; set; }

        [DataMember]
        public string modelName { get; set; }

        [DataMember]
        public string modelTypeCode { get; set; }

        [DataMember]
        public string modelYear { get; set; }

        [DataMember]
        public string nickname { get; set; }

        [DataMember]
        public string prodCategory { get; set; }

        [DataMember]
        public string prodPictureFileURL { get; set; }

        [DataMember]
        public string prodPictureNo { get; set; }

        [DataMember]
        public string productNo { get; set; }

        [DataMember]
        public string releaseYymm { get; set; }

        [DataMember]
        public bool vinNoSearch { get; set; }
    }

    [DataContract]
    public class FigDataCollection
    {
        [DataMember]
        public string catalogNo { get; set; }

        [DataMember]
        public string figBranchNo { get; set; }

        [DataMember]
        public string figName { get; set; }

        [DataMember]
        public string figNo { get; set; }

        [DataMember]
        public string illustFileURL { get; set; }

        [DataMember]
        public string illustNo { get; set; }
    }

    /// <summary>
    /// Holds integer start and end coordinates with a refNo string, the same field name
    /// PartsDataCollection uses.
    /// </summary>
    [DataContract]
    public class HotspotoDataCollection
    {
        [DataMember]
        public int endPointX { get; set; }

        [DataMember]
        public int endPointY { get; set; }

        [DataMember]
        public string refNo { get; set; }

        [DataMember]
        public int startPointX { get; set; }

        [DataMember]
        public int startPointY { get; set; }
    }

    //↓パーツリスト
    [DataContract]
    public class PartsDataCollection
    {
        [DataMember]
        public string appSerial { get; set; }

        [DataMember]
        public string partName { get; set; }

        /// <summary>
        /// Typed object, so whatever value the data holds here, including null, is kept without a
        /// fixed type; code reading it must check the runtime type.
        /// </summary>
        [DataMember]
        public object partNewsFileURL { get; set; }

        [DataMember]
        public string partNo { get; set; }

        [DataMember]
        public int quantity { get; set; }

        [DataMember]
        public string refNo { get; set; }

        [DataMember]
        public string remarks { get; set; }

        [DataMember]
        public string selectableId { get; set; }

    }

    [DataContract]
    public class PartCostDataCollection
    {
        /// <summary>
        /// Also object-typed, so a cost may arrive as a number or text without a fixed type.
        /// </summary>
        [DataMember]
        public object partCost { get; set; }

        [DataMember]
        public string partCostId { get; set; }

        [DataMember]
        public string partNo { get; set; }

        [DataMember]
        public string partRemarks { get; set; }

        [DataMember]
        public bool stockExists { get; set; }
    }
}
