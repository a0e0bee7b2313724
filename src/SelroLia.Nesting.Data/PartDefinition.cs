/*
 * Describes one part to nest: its identity, count and material, rotation rules, colour, the CAD
 * hatch it came from, and two profiles. SetProfile makes both profiles one object.
 * SetSimplification replaces only PartProfile, and ResetSimplification makes the two profiles one
 * again. Size, area, holes and bounding box are read from PartProfile, while IsRectangle and
 * IsSimplifiable look at the drawn shape. Clone copies the profiles, the colour and the auxiliary
 * lists, so the copy can be edited on its own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SelroLia.Nesting.Data
{
    /// <summary>
    /// A part to nest. OriginalPartProfile is the shape as drawn; PartProfile is the one the
    /// engines use, which differs from it only while a simplification is applied.
    /// </summary>
    [Serializable]
    public class PartDefinition
    {
        public enum Simplification
        {
            None,
            Segments,
            Arcs,
            Rect
        }

        public PartDefinition()
        {
            // Defaults are ID -1, one copy, empty text fields and the project's angle step.
            ID = -1;
            Count = 1;
            Notation = "";
            MaterialType = "";
            FilePath = "";
            InheritAngle = true;
            AuxLines = new List<AuxLine>();
            AuxTexts = new List<AuxText>();
        }

        public PartDefinition(Profile profile, PartColor color)
            : this()
        {
            // Goes through SetProfile so both profiles start as the same object with no
            // simplification.
            SetProfile(profile);
            Color = color;
        }

        public static PartDefinition CreateRectangularPart(string name, double width, double length, int count)
        {
            return CreateRectangularPart(name, "", width, length, count);
        }

        public static PartDefinition CreateRectangularPart(string name, string notation, double width, double length, int count)
        {
            return new PartDefinition(Profile.CreateRectProfile(width, length), PartColor.Black()) { Name = name, Notation = notation, Count = count };
        }

        public static PartDefinition CreateLinearPart(string name, double length, int count)
        {
            return CreateLinearPart(name, "", length, count);
        }

        public static PartDefinition CreateLinearPart(string name, string notation, double length, int count)
        {
            // Same as the rectangular factory, but with a linear profile and IsLinearPart set,
            // which IsSimplifiable checks.
            return new PartDefinition(Profile.CreateLinearProfile(length), PartColor.Black()) { Name = name, Notation = notation, Count = count, IsLinearPart = true };
        }

        public int ID { get; set; }
        public string Name { get; set; }
        public string Notation { get; set; }
        public string MaterialType { get; set; }
        public int Count { get; set; }
        public int CountToStock { get; set; }
        public uint Priority { get; set; }
        public bool Exclude { get; set; }
        public bool DisableTurn { get; set; }
        public bool OverturnAllowed { get; set; }

        /// <summary>
        /// Rotate by the project's step instead of AngleStep.
        /// </summary>
        public bool InheritAngle { get; set; }

        /// <summary>
        /// Degrees.
        /// </summary>
        public double AngleStep { get; set; }
        public bool IsLinearPart { get; set; }
        public PartColor Color { get; set; }
        public string FilePath { get; set; }
        public uint HatchID { get; set; }
        public Profile OriginalPartProfile { get; set; }
        public Profile PartProfile { get; set; }
        public Simplification SimplificationMethod { get; set; }
        public List<AuxLine> AuxLines { get; set; }
        public List<AuxText> AuxTexts { get; set; }

        public PartDefinition Clone()
        {
            // MemberwiseClone copies the value fields and the string references. The reference
            // fields below are then replaced with copies.
            var res = (PartDefinition)MemberwiseClone();
            res.OriginalPartProfile = OriginalPartProfile?.Clone(false);
            // When PartProfile is the original object, the copy shares its one new clone, so an
            // unsimplified copy stays unsimplified. A separate simplified profile gets its own
            // clone.
            res.PartProfile = PartProfile == OriginalPartProfile ? res.OriginalPartProfile : PartProfile?.Clone(false);
            res.Color = Color == null ? null : new PartColor { RGB = Color.RGB };
            // Null lists stay null, and each AuxLine and AuxText is cloned.
            res.AuxLines = AuxLines?.Select(x => x.Clone()).ToList();
            res.AuxTexts = AuxTexts?.Select(x => x.Clone()).ToList();
            return res;
        }

        public bool HasValidProfile() => PartProfile != null && OriginalPartProfile != null && !PartProfile.Empty();

        /// <summary>
        /// Sets the drawn shape and drops any simplification.
        /// </summary>
        public void SetProfile(Profile profile)
        {
            OriginalPartProfile = profile;
            PartProfile = profile;
            SimplificationMethod = Simplification.None;
        }

        public void SetSimplification(Simplification method, Profile simplified)
        {
            // The drawn shape is kept, so ResetSimplification can restore it.
            SimplificationMethod = method;
            PartProfile = simplified;
        }

        public void ResetSimplification()
        {
            SetProfile(OriginalPartProfile);
        }

        public Simplification GetSimplificationMode() => SimplificationMethod;

        /// <summary>
        /// Linear parts and single-rectangle shapes are not offered for simplification.
        /// </summary>
        public bool IsSimplifiable() => !IsLinearPart && OriginalPartProfile != null && !IsRectangle();

        public Profile GetCalculationProfile() => PartProfile;

        public Profile GetOriginalProfile() => OriginalPartProfile;

        /// <summary>
        /// This method and the size helpers below read PartProfile, so while a simplification is
        /// applied they describe the simplified shape. They need PartProfile to be set.
        /// </summary>
        public int GetProfileHolesNumber() => PartProfile.GetHolesNumber();

        public Rect GetBoundingRectangle() => PartProfile.GetBoundingRectangle();

        public Size GetSize() => PartProfile.GetSize();

        public double GetArea() => PartProfile.Area;

        /// <summary>
        /// The length of a linear part, which lies along X.
        /// </summary>
        public double GetLinearPartSize() => GetSize().Width;

        /// <summary>
        /// True when the drawn shape is a single rectangle.
        /// </summary>
        public bool IsRectangle() => OriginalPartProfile != null && OriginalPartProfile.Contours.Count == 1 && OriginalPartProfile.Contours[0].IsRectangle();

        /// <summary>
        /// A part can be refreshed from its source only when it names a hatch in a file and that
        /// file exists now.
        /// </summary>
        public bool IsUpdatable() => HasHatchRef() && File.Exists(FilePath);

        /// <summary>
        /// A HatchID of 0 or an empty path counts as no reference.
        /// </summary>
        public bool HasHatchRef() => !string.IsNullOrEmpty(FilePath) && HatchID != 0;

        public override string ToString() => $"{Name} ({ID})";
    }
}
