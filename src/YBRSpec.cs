/*
 * Holds specification data for each variant in public fields: a list of variants, then a list of
 * year data, a list of model data and, for six of the eight variants, an array of figure lists.
 * Nothing here assigns them, so each field stays null until set.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ypbrowser
{
    public partial class YBRSpec
    {
        public List<ModelCollection> YBRType;

        /// <summary>
        /// One year list per variant, named by the variant prefix plus Year.
        /// </summary>
        public List<ModelYearDataCollection> YBR125Year;
        public List<ModelYearDataCollection> YBR125GYear;
        public List<ModelYearDataCollection> YBR125SPYear;
        public List<ModelYearDataCollection> YBR125KYear;
        public List<ModelYearDataCollection> YBR125KGYear;
        public List<ModelYearDataCollection> YB125SPYear;
        public List<ModelYearDataCollection> G35BYear;
        public List<ModelYearDataCollection> YBR125EUYear;

        public List<ModelDataCollection> YBR125Model;
        public List<ModelDataCollection> YBR125GModel;
        public List<ModelDataCollection> YBR125SPModel;
        public List<ModelDataCollection> YBR125KModel;
        /// <summary>
        /// YBR125K and YBR125KG have Model lists but no Fig field below.
        /// </summary>
        public List<ModelDataCollection> YBR125KGModel;
        public List<ModelDataCollection> YB125SPModel;
        public List<ModelDataCollection> G35BModel;
        public List<ModelDataCollection> YBR125EUModel;

        /// <summary>
        /// Each variant's Fig field is an array holding several separate figure lists.
        /// </summary>
        public List<FigDataCollection>[] YBR125Fig;
        public List<FigDataCollection>[] YBR125GFig;
        public List<FigDataCollection>[] YBR125SPFig;
        public List<FigDataCollection>[] YB125SPFig;
        public List<FigDataCollection>[] G35BFig;
        public List<FigDataCollection>[] YBR125EUFig;
    }

    /// <summary>
    /// One variant of YBRType; typeName is spelled as the Year, Model and Fig fields begin.
    /// </summary>
    public class ModelCollection
    {
        public string typeName;
    }
}
