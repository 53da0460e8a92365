/*
 * Carries one command request as event data: the command, the application view and optional child
 * view it targets, the objects it acts on, its parameters, and a Successful flag. Every
 * constructor forwards to an Initialize overload, and every Initialize overload ends in the
 * five-argument form, which is the only one that assigns the fields. Overloads taking a single
 * COCObject wrap it in a new COCObjects, and overloads without a child view pass -1. After
 * construction the properties can change any field. GetParameter looks up a parameter by name or
 * by EOCCommandParameters value, and gives null when no parameters were supplied.
 */
using System;

namespace RENLAREL.OblaRo.CSLib
{
    /// <summary>
    /// This class contains the arguments defining a command.
    /// </summary>
    public class COCCommandArgs : EventArgs
    {
        /// <summary>
        /// The command to perform.
        /// </summary>
        private EOCCommands m_eCommand;
        /// <summary>
        /// The objects to which the operation applies. Can be null.
        /// </summary>
        private COCObjects m_aObjects;
        /// <summary>
        /// The parameters needed to perform the operation. Can be null.
        /// </summary>
        private COCCommandParameters m_aParameters;
        /// <summary>
        /// The application view in which the command is to be performed.
        /// </summary>
        private int m_iAppViewId = -1;
        /// <summary>
        /// The child view in which the command is to be performed; can be -1.
        /// </summary>
        private int m_iChildViewId = -1;
        /// <summary>
        /// Whether the command was successfully performed.
        /// </summary>
        private bool m_bSuccessful;

        /// <summary>
        /// Default constructor
        /// </summary>
        public COCCommandArgs()
            : base()
        {
            // Leaves every field at its initializer: both view ids are -1, objects and parameters
            // are null, Successful is false and the command has the enum's default value. Fill it
            // later through Initialize or the properties.
            return;
        }

        /// <summary>
        /// Constructor for commands that need objects and parameters, with a
        /// child view specified.
        /// </summary>
        /// <param name="eCommand">The command to perform.</param>
        /// <param name="iAppViewId">The application view to use.</param>
        /// <param name="iChildViewId">The child view to use.</param>
        /// <param name="cmdObjects">The objects of the command.</param>
        /// <param name="cmdParameters">The parameters of the command.</param>
        public COCCommandArgs(EOCCommands eCommand, int iAppViewId,
            int iChildViewId, COCObjects cmdObjects,
            COCCommandParameters cmdParameters)
            : base()
        {
            // All constructors call Initialize rather than setting fields, so the rules for
            // wrapping a single object and for defaulting the child view live in one place.
            Initialize(eCommand, iAppViewId, iChildViewId, cmdObjects, cmdParameters);
            return;
        }

        /// <summary>
        /// Constructor for commands that need objects and parameters, with a
        /// child view specified.
        /// </summary>
        /// <param name="eCommand">The command to perform.</param>
        /// <param name="iAppViewId">The application view to use.</param>
        /// <param name="iChildViewId">The child view to use.</param>
        /// <param name="cmdObject">The object of the command. Can be null.</param>
        /// <param name="cmdParameters">The parameters of the command.</param>
        public COCCommandArgs(EOCCommands eCommand, int iAppViewId,
            int iChildViewId, COCObject cmdObject,
            COCCommandParameters cmdParameters)
            : base()
        {
            // The single object is wrapped into a new COCObjects built in Initialize, so Objects
            // returns that collection rather than the object itself.
            Initialize(eCommand, iAppViewId, iChildViewId, cmdObject, cmdParameters);
            return;
        }

        /// <summary>
        /// Constructor for commands that need objects, with a child view
        /// specified.
        /// </summary>
        /// <param name="eCommand">The command to perform.</param>
        /// <param name="iAppViewId">The application view to use.</param>
        /// <param name="iChildViewId">The child view to use.</param>
        /// <param name="cmdObjects">The objects of the command. Can be null.</param>
        public COCCommandArgs(EOCCommands eCommand, int iAppViewId,
            int iChildViewId, COCObjects cmdObjects)
            : base()
        {
            // Parameters end up null through the Initialize chain, so GetParameter returns null
            // for this form.
            Initialize(eCommand, iAppViewId, iChildViewId, cmdObjects);
            return;
        }

        /// <summary>
        /// Constructor for commands that need an object, with a child view
        /// specified.
        /// </summary>
        /// <param name="eCommand">The command to perform.</param>
        /// <param name="iAppViewId">The application view to use.</param>
        /// <param name="iChildViewId">The child view to use.</param>
        /// <param name="cmdObject">The object of the command. Can be null.</param>
        public COCCommandArgs(EOCCommands eCommand, int iAppViewId,
            int iChildViewId, COCObject cmdObject)
            : base()
        {
            // A caller passing a bare null for the object must cast it to COCObject or COCObjects,
            // because both overloads with these leading arguments accept null and the call is
            // otherwise ambiguous.
            Initialize(eCommand, iAppViewId, iChildViewId, cmdObject);
            return;
        }

        /// <summary>
        /// Constructor for commands that need parameters, with a child view
        /// specified.
        /// </summary>
        /// <param name="eCommand">The command to perform.</param>
        /// <param name="iAppViewId">The application view to use.</param>
        /// <param name="iChildViewId">The child view to use.</param>
        /// <param name="cmdParameters">The parameters of the command.</param>
        public COCCommandArgs(EOCCommands eCommand, int iAppViewId,
            int iChildViewId, COCCommandParameters cmdParameters)
            : base()
        {
            // Objects end up null through the Initialize chain; only the command, the views and
            // the parameters are set.
            Initialize(eCommand, iAppViewId, iChildViewId, cmdParameters);
            return;
        }

        /// <summary>
        /// Constructor for commands that need objects and parameters, with a
        /// child view non-specified.
        /// </summary>
        /// <param name="eCommand">The command to perform.</param>
        /// <param name="iAppViewId">The application view to use.</param>
        /// <param name="cmdObjects">The objects of the command. Can be null.</param>
        /// <param name="cmdParameters">The parameters of the command.</param>
        public COCCommandArgs(EOCCommands eCommand, int iAppViewId,
            COCObjects cmdObjects, COCCommandParameters cmdParameters)
            : base()
        {
            // -1 marks the child view as unspecified, matching the field's initial value.
            Initialize(eCommand, iAppViewId, -1, cmdObjects, cmdParameters);
            return;
        }

        /// <summary>
        /// Constructor for commands that need an object and parameters, with a
        /// child view non-specified.
        /// </summary>
        /// <param name="eCommand">The command to perform.</param>
        /// <param name="iAppViewId">The application view to use.</param>
        /// <param name="cmdObject">The object of the command. Can be null.</param>
        /// <param name="cmdParameters">The parameters of the command.</param>
        public COCCommandArgs(EOCCommands eCommand, int iAppViewId,
            COCObject cmdObject, COCCommandParameters cmdParameters)
            : base()
        {
            // Goes through the four-argument Initialize for a single object, which supplies the -1
            // child view before the object is wrapped.
            Initialize(eCommand, iAppViewId, cmdObject, cmdParameters);
            return;
        }

        /// <summary>
        /// Constructor for commands that need objects, with a child view
        /// non-specified.
        /// </summary>
        /// <param name="eCommand">The command to perform.</param>
        /// <param name="iAppViewId">The application view to use.</param>
        /// <param name="cmdObjects">The objects of the command. Can be null.</param>
        public COCCommandArgs(EOCCommands eCommand, int iAppViewId,
            COCObjects cmdObjects)
            : base()
        {
            Initialize(eCommand, iAppViewId, cmdObjects);
            return;
        }

        /// <summary>
        /// Constructor for commands that need an object, with a child view
        /// non-specified.
        /// </summary>
        /// <param name="eCommand">The command to perform.</param>
        /// <param name="iAppViewId">The application view to use.</param>
        /// <param name="cmdObject">The object of the command. Can be null.</param>
        public COCCommandArgs(EOCCommands eCommand, int iAppViewId,
            COCObject cmdObject)
            : base()
        {
            // Combines both defaults: the child view is -1 and the object is wrapped in a new
            // collection.
            Initialize(eCommand, iAppViewId, cmdObject);
            return;
        }

        /// <summary>
        /// Constructor for commands that need parameters, with a child view
        /// non-specified.
        /// </summary>
        /// <param name="eCommand">The command to perform.</param>
        /// <param name="iAppViewId">The application view to use.</param>
        /// <param name="cmdParameters">The parameters of the command.</param>
        public COCCommandArgs(EOCCommands eCommand, int iAppViewId,
            COCCommandParameters cmdParameters)
            : base()
        {
            // With only parameters given, Objects stays null, so code that reads Objects must
            // allow for null.
            Initialize(eCommand, iAppViewId, cmdParameters);
            return;
        }

        /// <summary>
        /// Core overload and the only one that writes the fields; every other Initialize and every
        /// constructor ends here. It does not touch m_bSuccessful, so calling it again on a used
        /// instance keeps the previous Successful value.
        /// </summary>
        public void Initialize(EOCCommands eCommand, int iAppViewId,
            int iChildViewId, COCObjects cmdObjects,
            COCCommandParameters cmdParameters)
        {
            m_eCommand = eCommand;
            m_iAppViewId = iAppViewId;
            m_iChildViewId = iChildViewId;
            m_aObjects = cmdObjects;
            m_aParameters = cmdParameters;
        }

        /// <summary>
        /// Single-object form; it differs from the core overload only in building the collection.
        /// </summary>
        public void Initialize(EOCCommands eCommand, int iAppViewId,
            int iChildViewId, COCObject cmdObject,
            COCCommandParameters cmdParameters)
        {
            // A fresh collection is made on every call, so two instances built from the same
            // object do not share one COCObjects.
            COCObjects cmdObjects = new COCObjects();
            cmdObjects.Add(cmdObject);
            Initialize(eCommand, iAppViewId, iChildViewId, cmdObjects,
                cmdParameters);

            return;
        }

        public void Initialize(EOCCommands eCommand, int iAppViewId,
            int iChildViewId, COCObjects cmdObjects)
        {
            // Null parameters make both GetParameter overloads return null for any lookup.
            Initialize(eCommand, iAppViewId, iChildViewId, cmdObjects, null);
            return;
        }

        public void Initialize(EOCCommands eCommand, int iAppViewId,
            int iChildViewId, COCObject cmdObject)
        {
            // Runs the single-object overload with null parameters, so the object is still
            // wrapped.
            Initialize(eCommand, iAppViewId, iChildViewId, cmdObject, null);
            return;
        }

        public void Initialize(EOCCommands eCommand, int iAppViewId,
            int iChildViewId, COCCommandParameters cmdParameters)
        {
            // The cast is required because a plain null fits both the COCObjects and the COCObject
            // overloads. Choosing the collection form leaves m_aObjects null instead of building a
            // collection around a null object.
            Initialize(eCommand, iAppViewId, iChildViewId, (COCObjects)null,
                cmdParameters);
            return;
        }

        public void Initialize(EOCCommands eCommand, int iAppViewId,
            COCObjects cmdObjects, COCCommandParameters cmdParameters)
        {
            // Overloads without a child view reach the core form through this method and the next
            // three by substituting -1.
            Initialize(eCommand, iAppViewId, -1, cmdObjects,
                cmdParameters);
        }

        public void Initialize(EOCCommands eCommand, int iAppViewId,
            COCObject cmdObject, COCCommandParameters cmdParameters)
        {
            Initialize(eCommand, iAppViewId, -1, cmdObject,
                cmdParameters);
        }

        public void Initialize(EOCCommands eCommand, int iAppViewId,
            COCObjects cmdObjects)
        {
            Initialize(eCommand, iAppViewId, -1, cmdObjects);
        }

        public void Initialize(EOCCommands eCommand, int iAppViewId,
            COCObject cmdObject)
        {
            Initialize(eCommand, iAppViewId, -1, cmdObject);
        }

        public void Initialize(EOCCommands eCommand, int iAppViewId,
            COCCommandParameters cmdParameters)
        {
            // Ends at the four-argument parameters overload, which passes null objects typed as
            // COCObjects.
            Initialize(eCommand, iAppViewId, -1, cmdParameters);
        }
        /// <summary>
        /// Get a parameter by name.
        /// </summary>
        /// <param name="strName">The name of the parameter to find.</param>
        /// <returns>The command parameter with the specified name, if found.
        /// Otherwise, null.</returns>
        public COCCommandParameter GetParameter(String strName)
        {
            COCCommandParameter cParameter = null;

            // The guard makes a command without parameters answer null rather than fail on the
            // indexer.
            if (m_aParameters != null)
            {
                // The collection's string indexer does the match, and its result is returned
                // unchanged.
                cParameter = m_aParameters[strName];
            }

            // Example: with parameters null, GetParameter("x") returns null without consulting any
            // collection.
            return (cParameter);
        }

        /// <summary>
        /// Get a parameter by command.
        /// </summary>
        /// <param name="eCommand">The command of the parameter to find.</param>
        /// <returns>The command parameter with the specified command, if found.
        /// Otherwise, null.</returns>
        public COCCommandParameter GetParameter(EOCCommandParameters eCommand)            
        {
            COCCommandParameter cParameter = null;

            if (m_aParameters != null)
            {
                // Same as the name lookup, but through the collection's EOCCommandParameters
                // indexer.
                cParameter = m_aParameters[eCommand];
            }

            return (cParameter);
        }
        

        /// <summary>
        /// The application view in which the command is to be performed.
        /// </summary>
        public int AppViewId
        {
            get { return m_iAppViewId; }
            // The setters let a handler retarget or alter the command after construction without
            // going through Initialize.
            set { m_iAppViewId = value; }
        }
        /// <summary>
        /// The child view in which the command is to be performed; can be -1.
        /// </summary>
        public int ChildViewId
        {
            get { return m_iChildViewId; }
            set { m_iChildViewId = value; }
        }
        /// <summary>
        /// The command to perform.
        /// </summary>
        public EOCCommands Command
        {
            get { return m_eCommand; }
            set { m_eCommand = value;}
        }
        /// <summary>
        /// The parameters needed to perform the operation. Can be null.
        /// </summary>
        public COCCommandParameters Parameters
        {
            // Replacing Parameters here changes what both GetParameter overloads search, including
            // setting it to null.
            get { return m_aParameters; }
            set { m_aParameters = value; }
        }

        /// <summary>
        /// The objects to which the operation applies. Can be null.
        /// </summary>
        public COCObjects Objects
        {
            get { return m_aObjects; }
            set { m_aObjects = value; }
        }
        /// <summary>
        /// Whether the command was successfully performed.
        /// </summary>
        public bool Successful
        {
            get { return m_bSuccessful; }
            // Only this setter changes m_bSuccessful. Nothing in the class sets it to true, so it
            // stays false until the code handling the command writes it.
            set { m_bSuccessful = value;}
        }
    }
}
