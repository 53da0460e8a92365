/*
 * Describes one media kind as a three-level hierarchy, in which the top-level type chosen by the
 * caller fixes the second-level type, the third-level type and whether the kind has files.
 * Initialize holds that mapping and is reached from the constructors and from the L1Type setter,
 * so changing the top level reruns it. The display name is kept separately and, when it is unset,
 * falls back to the top-level type's enum name.
 */
namespace RENLAREL.OblaRo.CSLib
{
    public class COCMediaType
    {
        //---------------------------------------------------------------------
        // Private Data
        private EOCMediaTypes m_eL1Type;
        /// <summary>
        /// The second and third levels are set only by Initialize; they have no setters.
        /// </summary>
        private EOCMediaTypes m_eL2Type;
        private EOCMediaTypes m_eL3Type;
        private string m_strName = "";
        /// <summary>
        /// Starts true, so an instance built with the parameterless constructor reports files until
        /// Initialize says otherwise.
        /// </summary>
        private bool m_bHasFiles = true;
        //---------------------------------------------------------------------
        //---------------------------------------------------------------------
        // Public Methods
        public COCMediaType() 
        { 
        }
            
        public COCMediaType(EOCMediaTypes eL1Type, string strName)
        {
            Initialize(eL1Type, strName);
        }
        
        public COCMediaType(EOCMediaTypes eL1Type)
        {
            Initialize(eL1Type);
        }
        
        /// <summary>
        /// A null or empty name leaves the current name untouched, so reinitialising with a new
        /// type keeps a name given earlier.
        /// </summary>
        public void Initialize(EOCMediaTypes eL1Type, string strName)
        {
            m_eL1Type = eL1Type;

            // Example: Deposition gives Segment, then Designation, with files; Presentation sets
            // the second level to Scene, clears the third, and marks the kind as having no files.
            switch (eL1Type)
            {
                case EOCMediaTypes.Document:
       		        m_eL2Type = EOCMediaTypes.Page;
 			        m_eL3Type = EOCMediaTypes.Treatment;
                    m_bHasFiles = true;
                    break;
                
                case EOCMediaTypes.AudioVisual:
        	        m_eL2Type = EOCMediaTypes.Segment;
                    m_eL3Type = EOCMediaTypes.Clip;
                    m_bHasFiles = true;
                    break;
                
                case EOCMediaTypes.Deposition:
        	        m_eL2Type = EOCMediaTypes.Segment;
                    m_eL3Type = EOCMediaTypes.Designation;
                    m_bHasFiles = true;
                    break;
                
                case EOCMediaTypes.Presentation:
        	        m_eL2Type = EOCMediaTypes.Scene;
                    m_eL3Type = default(EOCMediaTypes);
                    m_bHasFiles = false;
                    break;

                // Unknown assigns nothing beyond the top-level type itself.
                case EOCMediaTypes.Unknown:
                    break;
            }

            if (strName != null && strName.Length > 0)
            {
                m_strName = strName;
            }
        }
        
        public void Initialize(EOCMediaTypes eL1Type)
        {
             Initialize(eL1Type, null);
        }
        
        //--------------------------------------------------------------------------------        
        //--------------------------------------------------------------------------------        
        public bool HasFiles
        {
            get { return m_bHasFiles; }
        }
        
        public string Name
        {
            set { m_strName = value; }
            // Example: with no name set and a top level of Document, the getter returns
            // "Document".
            get 
            { 
                if (m_strName != null && m_strName.Length > 0)
                {
                    return m_strName;
                }
                else
                {
                    return m_eL1Type.ToString();
                }
            }
        }
        
        public EOCMediaTypes L1Type
        {
            set
            {
                // Assigning the same type again is ignored. A different type reruns Initialize
                // with the current name, so the levels and the file flag follow the new type.
                if (value != m_eL1Type)
                {
                    Initialize(value, m_strName);
                }
            }
            get { return m_eL1Type; }
        }
        
        public EOCMediaTypes L2Type
        {
            get { return m_eL2Type; }
        }
        
        public EOCMediaTypes L3Type
        {
            get { return m_eL3Type; }
        }
        //--------------------------------------------------------------------------------        
        //--------------------------------------------------------------------------------        
    }
}
