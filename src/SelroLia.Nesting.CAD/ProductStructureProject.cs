/*
 * Builds a nesting Project from the first product structure in a drawing whose scheme id equals a
 * fixed GUID. Create stores the document units in shared static state, finds that structure and
 * hands it to ExtractParts. ExtractParts maps the scheme's parameter descriptors to fixed keys by
 * UID and turns each row into a linear or rectangular PartDefinition, merging identical rows when
 * asked. Create then picks a linear, guillotine or figure prototype from the parts' shapes, builds
 * a project from it and adds the parts. For linear projects it also adds one sheet per distinct
 * material.
 */
using System.Linq;
using System.Collections.Generic;
using System;

using SelroLia.Model;
using SelroLia.Model.Data;

using SelroLia.Nesting.Data;
using SelroLia.Nesting.Core;
using SelroLia.Nesting.CAD.Properties;
using SelroLia.Model.Model3D;

namespace SelroLia.Nesting.CAD
{
    /// <summary>
    /// Provides functionality for work with Nesting-schemes (ProductStructure).
    /// </summary>
    public class ProductStructureProject
    {
        /// <summary>
        /// GUID of <see cref="ProductStructure.Scheme"/> for nesting parts.
        /// </summary>
        private static readonly Guid _nestingGuid = new Guid("ce12637e-7055-48fe-8697-1ad088847e6d");

        /// <summary>
        /// Each GUID below is matched against ProductStructure.ParameterDescriptor.UID by one of
        /// the is...Parameter predicates to find the matching scheme column.
        /// </summary>
        private static readonly Guid _partTypeParamGuid = new Guid("e70cbf8b-1a67-4a39-9f08-ec8afb342548");
        private static readonly Guid _partNameParamGuid = new Guid("9a765a8a-7720-43ea-a01a-af9aaeffe387");
        private static readonly Guid _partNotationParamGuid = new Guid("6c23efc7-948e-438c-b979-d15cf37c451c");
        private static readonly Guid _partLengthParamGuid = new Guid("616064bc-6f6e-4dbb-8654-70986d56ab16");
        private static readonly Guid _partWidthParamGuid = new Guid("2825547d-52a4-4ebb-87cc-a352a15c7518");
        private static readonly Guid _partCountParamGuid = new Guid("8701aca3-35c7-4d62-92b0-f3e2d4cc4d8a");
        private static readonly Guid _typeAndSizeParamGuid = new Guid("6d6dd2f7-14a5-4859-ae58-ddfe9c52c728");
        private static readonly Guid _materialParamGuid = new Guid("33adb76f-5c93-4662-a918-4820f0878fa7");
        private static readonly Guid _thicknessParamGuid = new Guid("d20bcb37-f824-49c4-95ee-8d33e80b10f0");
        private static readonly Guid _fragmentParamGuid = new Guid("406d2d7a-b267-431c-97c2-e3f6e948f21a");
        /// <summary>
        /// Units with that all types of structure of parts processes.
        /// </summary>
        /// <remarks>
        /// Constant while execute.
        /// </remarks>
        private static Units _currentUnits;

        /// <summary>
        /// Create and fill <see cref="Project"/> from specified <see paramref="doc"/>.
        /// </summary>
        /// <remarks>
        /// With <see paramref="combineIdenticalParts"/> equal <c>true</c> identical part and identical sheets at project will be one part and one sheet. 
        /// </remarks>
        /// <param name="doc">Drawing document with <see cref="ProductStructure"/> for every part.</param>
        /// <param name="combineIdenticalParts">Flag for combine identical parts and sheets.</param>
        /// <returns><see cref="Project"/> created from thefile.</returns>
        public static Project Create(Document doc, bool combineIdenticalParts)
        {
            // This is a static field, so each call overwrites the units for every other user of
            // this class, including concurrent calls.
            _currentUnits = DocumentUnits.GetDocumentUnits (doc);
            
            ProductStructure prod = GetNestingStructure(doc);

            // A null document, or one without a nesting structure, yields null rather than an
            // empty project.
            if (prod == null)
                return null;
            
            Project project = null;

            List<PartDefinition> parts = ExtractParts(prod, combineIdenticalParts);

            // TrueForAll returns true on an empty list, but both flags are read only when at least
            // one part exists.
            bool allLinear = parts.TrueForAll(x => x.IsLinearPart);
            bool allGuillotine = parts.TrueForAll(x => x.IsRectangle());

            if (parts.Count > 0)
            {
                Project prototype = null;
                ProjectPrototypesList list = new ProjectPrototypesList();

                // Linear is tested first, so parts that are both linear and rectangles get the
                // linear prototype; all-rectangle sets get guillotine, and any mix or other shape
                // gets figure.
                if (allLinear)
                {
                    prototype = list.GetLinearPrototypeProject();
                }
                else if (allGuillotine)
                {
                    prototype = list.GetGuillotinePrototypeProject();
                }
                else
                {
                    prototype = list.GetFigurePrototypeProject();
                }
                
                // The project is derived from the chosen prototype first, and the extracted parts
                // are added to it afterwards, one by one.
                project = Project.CreatePrototypeBased(prototype);

                parts.ForEach(x => project.AddPart(x));
            }

            // A set, so each material name yields at most one sheet; rows without a material
            // contribute the empty string, which counts as a material of its own.
            HashSet<string> materials = new HashSet<string>();

            parts.ForEach(x => materials.Add(x.MaterialType));

            // With no parts the set is empty and this loop never runs, so the still-null project
            // is not dereferenced and null is returned.
            foreach (string material in materials)
            {
                // Only linear projects get sheets added here, one per material; other project
                // types get none from this loop.
                if (project.IsLinearType())
                {
                    RectangularSheet infSheet = RectangularSheet.CreateLinearSheet(1e3);
                    
                    infSheet.MaterialType = material;
                    project.AddSheet(infSheet);
                }
            }

            return project;
        }

        /// <summary>
        /// Collect nesting structures from drawing.
        /// </summary>
        /// <param name="doc">Drawing document for preparation.</param>
        /// <returns>List of <see cref="ProductStructure"/>.</returns>
        public static IEnumerable<ProductStructure> GetNestingStructures(Document doc)
        {
            // ToArray evaluates the filter at once; a null anywhere in the chain ends as an empty
            // sequence instead of null.
            IEnumerable<ProductStructure> nestingProducts = doc?.GetProductStructures()?.Where(p => p.SchemeId == _nestingGuid)?.ToArray();

            return nestingProducts ?? Enumerable.Empty<ProductStructure>();
        }

        /// <summary>
        /// Find first and return nesting structure from drawing.
        /// </summary>
        /// <param name="doc">Drawing document for preparation.</param>
        /// <returns><see cref="ProductStructure"/> with nesting scheme, if exst. And <c>null</c> otherwise.</returns>
        public static ProductStructure GetNestingStructure(Document doc)
        {
            // Unlike GetNestingStructures this returns null when nothing matches, and only the
            // first matching structure is used.
            return doc?.GetProductStructures()?.FirstOrDefault(p => p.SchemeId == _nestingGuid);
        }

        /// <summary>
        /// Extract part definitions from <see cref="ProductStructure"/>.
        /// </summary>
        /// <param name="prod">Structure influenced in the drawing.</param>
        /// <param name="combineIdenticalParts">If <c>true</c> define that identical parts won't distinction.</param>
        /// <returns>Collection</returns>
        private static List<PartDefinition> ExtractParts(ProductStructure prod, bool combineIdenticalParts)
        {
            // Fixed keys map to the scheme's descriptors; a key exists only if the scheme has a
            // parameter with that UID, and a later descriptor with the same UID overwrites an
            // earlier one.
            Dictionary<string, ProductStructure.ParameterDescriptor> Params = new Dictionary<string, ProductStructure.ParameterDescriptor>();

            foreach (ProductStructure.ParameterDescriptor desc in prod.GetScheme().Parameters)
            {
                // continue stops at the first matching predicate, so each descriptor fills at most
                // one key; descriptors matching none are ignored.
                if (isLengthParameter(desc))
                {
                    Params["length"] = desc; continue;
                }                
                if (isWidthParameter(desc))
                {
                    Params["width"] = desc; continue;
                }                
                if (isTypeParameter(desc))
                {
                    Params["type"] = desc; continue;
                }                
                if (isNameParameter(desc))
                {
                    Params["name"] = desc; continue;
                }                
                if (isNotationParameter(desc))
                {
                    Params["notation"] = desc; continue;
                }                
                if (isCountParameter(desc))
                {
                    Params["count"] = desc; continue;
                }
                if (isTypeAndSizeParameter(desc))
                {
                    Params["typeandsize"] = desc; continue;
                }
                if (isThicknessParameter(desc))
                {
                    Params["thickness"] = desc; continue;
                }
                if (isMaterialParameter(desc))
                {
                    Params["material"] = desc; continue;
                }
            }

            // Keyed by a text signature when combining, so rows with equal attributes merge into one definition.
            Dictionary<string, PartDefinition> parts = new Dictionary<string, PartDefinition>();

            foreach (RowElement part in prod.GetAllRowElements())
            {
                PartDefinition partDef = null;

                // The scheme must define the name and type parameters: they are indexed without a
                // ContainsKey check, so a scheme lacking either makes the indexer throw
                // KeyNotFoundException on the first row.
                string name = Convert.ToString(part[Params["name"]].Value);
                string notation = "";

                if (Params.ContainsKey("notation"))
                {
                    notation = Convert.ToString(part[Params["notation"]].Value);
                }

                // Optional columns fall back to defaults when the scheme lacks them: notation "",
                // width and length 0, count 1.
                double width = 0;

                if (Params.ContainsKey("width"))
                {
                    width = Convert.ToDouble(part[Params["width"]].Value);
                }
                
                double length = 0;

                if (Params.ContainsKey("length"))
                {
                    length = Convert.ToDouble(part[Params["length"]].Value);
                }                                
                
                int count = 1;

                if (Params.ContainsKey("count"))
                {
                    count = Convert.ToInt32(part[Params["count"]].Value);
                }

                string type = Convert.ToString(part[Params["type"]].Value);

                string material = ObtainMaterialFromParams(part, Params);

                // Example: name "Shelf", notation "A-1", width 300 and length 1200.5 give
                // "Shelf-A-1-300-1200.5-" followed by type and material. The 0.##### format drops
                // trailing zeros and rounds beyond five decimals, so 0.1234567 becomes 0.12346.
                // Without combining, the key is the current entry count ("0", "1", ...), which is
                // always new because entries are only ever added.
                string hash = combineIdenticalParts ? $"{name}-{notation}-{width:0.#####}-{length:0.#####}-{type}-{material}" : parts.Count.ToString();

                if (parts.ContainsKey(hash))
                {
                    // Duplicates add their counts; this runs only when combineIdenticalParts is set.
                    parts[hash].Count += count;
                }
                else
                {
                    // Only the two resource type strings produce a definition; any other type, or
                    // an empty one, leaves partDef null, and the row is dropped by the checks
                    // below.
                    if (type != "")
                    {
                        if (type == Resources.Str_LinearType)
                        {
                            partDef = PartDefinition.CreateLinearPart(name, notation, length, count);
                        }
                        else if (type == Resources.Str_RectangularType)
                        {
                            partDef = PartDefinition.CreateRectangularPart(name, notation, width, length, count);
                        }
                    }
                    else
                    {
                        if (width == 0)
                        {
                            // без квадратных изделий
                            continue;
                        }
                    }

                    // The material is set from the first row of a merged group; since material is
                    // part of the signature, all merged rows share it.
                    if (partDef != null)
                    {
                        partDef.MaterialType = material;
                    }

                    if (partDef != null)
                    {
                        parts[hash] = partDef;
                    }
                }
            }
            
            // Each entry is either one row's definition or a merged definition whose Count already
            // holds the summed counts.
            return parts.Values.ToList();
        }

        /// <summary>
        /// Material text priority: a non-empty type-and-size value wins; otherwise a non-empty
        /// material, plus the thickness after a space when the scheme has a thickness parameter,
        /// e.g. "Steel" and "2" give "Steel 2"; otherwise the empty string.
        /// </summary>
        private static string ObtainMaterialFromParams(RowElement elem, Dictionary<string, ProductStructure.ParameterDescriptor> Params)
        {
            if (elem == null || Params == null)
            {
                return "";
            }

            if (Params.ContainsKey("typeandsize") && !string.IsNullOrEmpty(Convert.ToString(elem[Params["typeandsize"]].Value)))
            {
                return Convert.ToString(elem[Params["typeandsize"]].Value);
            }

            // сначала сформируем наименование материала
            if (Params.ContainsKey("material") && Convert.ToString(elem[Params["material"]].Value) != "")
            {
                string mat = Convert.ToString(elem[Params["material"]].Value);
                if (Params.ContainsKey("thickness"))
                {
                    // The thickness is appended even when its value is empty, so "Steel" with a
                    // blank thickness becomes "Steel" followed by a trailing space, which is a
                    // different material key.
                    mat += " " + Convert.ToString(elem[Params["thickness"]].Value);
                }
                return mat;
            }
            
            return "";
        }

        /// <summary>
        /// These predicates identify a scheme column only by its UID, so renaming a parameter in
        /// the scheme does not affect matching.
        /// </summary>
        private static bool isTypeParameter(ProductStructure.ParameterDescriptor desc)
        {
            return desc.UID == _partTypeParamGuid;
        }

        private static bool isNameParameter(ProductStructure.ParameterDescriptor desc)
        {
            return desc.UID == _partNameParamGuid;
        }

        private static bool isNotationParameter(ProductStructure.ParameterDescriptor desc)
        {
            return desc.UID == _partNotationParamGuid;
        }

        private static bool isLengthParameter(ProductStructure.ParameterDescriptor desc)
        {
            return desc.UID == _partLengthParamGuid;
        }

        private static bool isWidthParameter(ProductStructure.ParameterDescriptor desc)
        {
            return desc.UID == _partWidthParamGuid;
        }

        private static bool isCountParameter(ProductStructure.ParameterDescriptor desc)
        {
            return desc.UID == _partCountParamGuid;
        }

        private static bool isTypeAndSizeParameter(ProductStructure.ParameterDescriptor desc)
        {
            return desc.UID == _typeAndSizeParamGuid;
        }

        private static bool isMaterialParameter(ProductStructure.ParameterDescriptor desc)
        {
            return desc.UID == _materialParamGuid;
        }

        private static bool isThicknessParameter(ProductStructure.ParameterDescriptor desc)
        {
            return desc.UID == _thicknessParamGuid;
        }

        private static bool isFragmentParameter(ProductStructure.ParameterDescriptor desc)
        {
            return desc.UID == _fragmentParamGuid;
        }
        
        /// <summary>
        /// Returns true only for a non-null scheme whose UID equals the same GUID that the
        /// structure lookups compare with SchemeId.
        /// </summary>
        private static bool IsNestingScheme(ProductStructure.Scheme sch)
        {
            return sch != null && sch.UID == _nestingGuid;
        }
    }
}
