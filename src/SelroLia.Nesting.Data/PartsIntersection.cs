using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace SelroLia.Nesting.Data
{
    /// <summary>
    /// Pair of overlapping placed parts with the shapes of their overlap.
    /// </summary>
    [Serializable]
    public class PartsIntersection
    {
        [Serializable]
        public class PartPosInfo
        {
            public int PartId = -1;
            public int PartIndex = -1;
            public PartPosInfo()
            {
            }

            public PartPosInfo( PartPosition position )
            {
                this.PartId = position.PartID;
                this.PartIndex = position.PartIndex;
            }
        }

        /// <summary>
        /// Пересекающиеся профили деталей
        /// </summary>
        public List<Profile> Profiles { get; set; }

        /// <summary>
        /// Первая деталь из пересекающихся
        /// </summary>
        [XmlIgnore]
        public PartPosition FirstPart { get; set; }

        /// <summary>
        /// Вторая деталь из пересекающихся
        /// </summary>
        [XmlIgnore]
        public PartPosition SecondPart { get; set; }

        /// <summary>
        /// Информация о первой детали
        /// </summary>
        public PartPosInfo FirstPartInfo { get; set; }

        /// <summary>
        /// Информация о второй детали
        /// </summary>
        public PartPosInfo SecondPartInfo { get; set; }

        /// <summary>
        /// Площадь пересечения
        /// </summary>
        public double Area
        {
            get
            {
                // Throws if Profiles has been set to null; an empty list gives 0.
                return Profiles.Sum( p => p.Area );
            }
        }

        /// <summary>
        /// Parameterless form for XML deserialization; only the Info objects and Profiles are
        /// restored, the PartPosition references stay null.
        /// </summary>
        public PartsIntersection()
        {
            Profiles = new List<Profile>();
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="PartsIntersection"/>
        /// </summary>
        public PartsIntersection( List<Profile> profiles, PartPosition firstPart, PartPosition secondPart )
        {
            Profiles = profiles;
            FirstPart = firstPart;
            SecondPart = secondPart;
            // Info copies are taken so the pair survives serialization, where FirstPart and
            // SecondPart are ignored.
            FirstPartInfo = new PartPosInfo( firstPart );
            SecondPartInfo = new PartPosInfo( secondPart );
        }
    }
}
