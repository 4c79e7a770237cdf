/*
 * Relays a direct-connect message to a media player. Each of 24 serial inputs stores its latest
 * string in a slot numbered by source. When a non-empty string arrives on the slot of the selected
 * source, or the send input is pushed, one builder runs. It needs both version and tag to be
 * non-empty, asks the validator to compose a message from version, tag, source number and that
 * slot's text, and drives the output only when the result is non-empty and differs from the last
 * one sent. Startup clears the last-sent record and slots 1 to 24.
 */
using System;
using Crestron.Logos.SplusLibrary;
using Crestron.Logos.SplusObjects;
using Crestron.SimplSharp;
using Crestron.MediaPlayerValidator;
using Amib.Threading;

namespace CrestronModule_MEDIA_SERVER_MESSAGE_HANDLER_V1_0
{
    public class CrestronModuleClass_MEDIA_SERVER_MESSAGE_HANDLER_V1_0 : SplusObject
    {
        static CCriticalSection g_criticalSection = new CCriticalSection();
        
        
        Crestron.Logos.SplusObjects.DigitalInput SEND_MESSAGE;
        Crestron.Logos.SplusObjects.AnalogInput SOURCE_SELECTED;
        Crestron.Logos.SplusObjects.StringInput VERSION__DOLLAR__;
        Crestron.Logos.SplusObjects.StringInput TAG__DOLLAR__;
        Crestron.Logos.SplusObjects.StringInput MESSAGE_FROM_MEDIA_PLAYER__DOLLAR__;
        Crestron.Logos.SplusObjects.StringOutput MESSAGE_TO_MEDIA_PLAYER__DOLLAR__;
        InOutArray<Crestron.Logos.SplusObjects.StringInput> DIRECTCONNECT_FROM_DEVICE__DOLLAR__;

        /// <summary>
        /// Declares no fields, yet initialization still creates it and assigns it to NVRAM.
        /// </summary>
        [SplusStructAttribute(-1, true, false)]
        public class SplusNVRAM : SplusStructureBase
        {

            public SplusNVRAM(SplusObject __caller__)
                : base(__caller__)
            {

            }
        };
        
        /// <summary>
        /// Holds the last message driven to the output; each new message is compared with it to
        /// suppress repeats. FunctionMain resets it to empty, so the first non-empty message built
        /// after startup is sent.
        /// </summary>
        private CrestronString _SLASTMESSAGESENT;
        /// <summary>
        /// Has 25 slots indexed by source number. No input writes slot 0, so inputs 1 to 24 map
        /// straight onto slots 1 to 24 without an offset.
        /// </summary>
        private CrestronString[] _SDIRECTCONNECT;
        private MediaPlayerValidator _VALIDATOR; 
        private CrestronModuleClass_MEDIA_SERVER_MESSAGE_HANDLER_V1_0.SplusNVRAM _SplusNVRAM = null;
        /// <summary>
        /// A push rebuilds the message for the currently selected source even if no direct-connect
        /// input changed; it only reaches the output if it differs from the last one sent.
        /// </summary>
        private object SEND_MESSAGE_OnPush_0 ( Object __EventInfo__ )
        {
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                
                __context__.SourceCodeLine = 136;
                SENDMESSAGE (  __context__ ) ; 
            }
            catch(Exception __e__) { ObjectCatchHandler(__e__); }
            finally
            {
                ObjectFinallyHandler(__SignalEventArg__);
            }
            return this;
            
        }
        
    private object MESSAGE_FROM_MEDIA_PLAYER__DOLLAR___OnChange_1 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
        try
        { 
            SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                
        
        }
        catch(Exception __e__) { ObjectCatchHandler(__e__); }
        finally { ObjectFinallyHandler(__SignalEventArg__); }
        return this;
        
        }
        
        /// <summary>
        /// Shared by all 24 direct-connect inputs; the changed input is identified from the event
        /// rather than by separate handlers.
        /// </summary>
        private object DIRECTCONNECT_FROM_DEVICE__DOLLAR___OnChange_2 ( Object __EventInfo__ )
        
            { 
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            { 
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                ushort SOURCE_INDEX = 0;
                
                
                __context__.SourceCodeLine = 148;
                    
                // Gives the 1-based position of the input that fired, e.g. a change on the fifth
                // input yields 5, used directly as the slot index.
                SOURCE_INDEX = (ushort)( Functions.GetLastModifiedArrayIndex( __SignalEventArg__ ) ) ;
                __context__.SourceCodeLine = 150;
                // The slot is stored even when its source is not selected, so a later source
                // change plus a push on the send input uses this text.
                _SDIRECTCONNECT [ SOURCE_INDEX]  .UpdateValue ( DIRECTCONNECT_FROM_DEVICE__DOLLAR__ [ SOURCE_INDEX]  ) ; 
                __context__.SourceCodeLine = 152;
                // An empty string still clears the slot but triggers no send.
                if ( Functions.TestForTrue  ( ( Functions.Length( _SDIRECTCONNECT[ SOURCE_INDEX ] ) )  ) ) 
                    { 
                    __context__.SourceCodeLine = 155;
                    // Example: with SOURCE_SELECTED at 3, a non-empty change on input 3 sends at
                    // once, while a change on input 7 is only stored.
                    if ( Functions.TestForTrue  ( ( Functions.BoolToInt( SOURCE_INDEX == SOURCE_SELECTED  .UshortValue ))  ) ) 
                        { 
                        __context__.SourceCodeLine = 156;
                        SENDMESSAGE (  __context__ ) ; 
                        } 
                    
                    } 
                
                
            
            }
            catch(Exception __e__) { ObjectCatchHandler(__e__); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
            
        }
        
    /// <summary>
    /// Called from the push handler and from the direct-connect handler; it reads the selected
    /// source and its slot at call time, not the value that triggered the call.
    /// </summary>
    private void SENDMESSAGE (  SplusExecutionContext __context__ ) 
        { 
        CrestronString TEMP_MESSAGE;
        // Local buffer of up to 255 ASCII characters for the candidate message, rebuilt on every
        // call.
        TEMP_MESSAGE  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 255, this ); 
        
        
        
        __context__.SourceCodeLine = 115;
        // If either version or tag is empty, nothing is built and the output keeps its previous
        // value.
        if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( Functions.TestForTrue ( Functions.Length( VERSION__DOLLAR__ ) ) && Functions.TestForTrue ( Functions.Length( TAG__DOLLAR__ )
         ) ) )  ) ) 
            { 
            __context__.SourceCodeLine = 117;
            // The source number is passed as decimal text, e.g. 12 becomes "12", together with the
            // stored slot text of that same source.
            TEMP_MESSAGE .UpdateValue ( _VALIDATOR . GenerateDirectConnectMessage ( VERSION__DOLLAR__ .ToString(), TAG__DOLLAR__ .ToString(), Functions.ItoA( SOURCE_SELECTED.UshortValue ) .ToString(), _SDIRECTCONNECT[ SOURCE_SELECTED  .UshortValue] .ToString() ) )  ; 
            __context__.SourceCodeLine = 119;
            // Two filters: a message identical to the last one is dropped, as when send is pushed
            // twice with no input change, and an empty result from the validator is dropped too.
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( Functions.TestForTrue ( Functions.BoolToInt (TEMP_MESSAGE  != _SLASTMESSAGESENT )) && Functions.TestForTrue ( Functions.BoolToInt (TEMP_MESSAGE  != "")) ) )  ) ) 
                { 
                __context__.SourceCodeLine = 121;
                // The record is updated before the output so the next call compares against what
                // is about to be sent.
                _SLASTMESSAGESENT  .UpdateValue ( TEMP_MESSAGE  ) ; 
                __context__.SourceCodeLine = 122;
                MESSAGE_TO_MEDIA_PLAYER__DOLLAR__  .UpdateValue ( TEMP_MESSAGE  ) ; 
                } 
            
            } 
        
            
        }
        
    /// <summary>
    /// Startup routine: clears the stored state before any message can be compared against it.
    /// </summary>
    public override object FunctionMain (  object __obj__ ) 
        { 
        
        try
        {
            SplusExecutionContext __context__ = SplusFunctionMainStartCode();
            ushort I = 0;
            
            
            __context__.SourceCodeLine = 171;
            // Waits for initialization to finish before the strings are written.
            WaitForInitializationComplete ( ) ; 
            __context__.SourceCodeLine = 173;
            _SLASTMESSAGESENT  .UpdateValue ( ""  ) ; 
            __context__.SourceCodeLine = 175;
            ushort __FN_FORSTART_VAL__1 = 1 ;
            ushort __FN_FOREND_VAL__1 = 24; 
                    int __FN_FORSTEP_VAL__1 = 1; 
                    for (I  = __FN_FORSTART_VAL__1; (__FN_FORSTEP_VAL__1 > 0)  ? ( (I  >= __FN_FORSTART_VAL__1) && (I  <= __FN_FOREND_VAL__1) ) : ( (I  <= __FN_FORSTART_VAL__1) && (I  >= __FN_FOREND_VAL__1) ) ; I  += (ushort)(__FN_FORSTEP_VAL__1))
                
                { 
                    __context__.SourceCodeLine = 177;
                    _SDIRECTCONNECT [ I]  .UpdateValue ( ""  ) ; 
                    __context__.SourceCodeLine = 175;
                    } 
                
            
            
        }
        catch(Exception __e__) { ObjectCatchHandler(__e__); }
        finally { ObjectFinallyHandler( ); }
        return __obj__;
        }
        
 public override void LogosSplusInitialize()
 {
     _SplusNVRAM = new SplusNVRAM( this );
     
     _SLASTMESSAGESENT  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 255, this );
     // One slot more than the 24 inputs so that the 1-based source numbers index the array
     // directly; each slot holds up to 150 characters, matching the input width.
     _SDIRECTCONNECT  = new CrestronString[ 25 ];
     for( uint i = 0; i < 25; i++ )
         _SDIRECTCONNECT [i] = new CrestronString( CrestronStringEncoding.eEncodingASCII, 150, this );
         
     SEND_MESSAGE = new Crestron.Logos.SplusObjects.DigitalInput( SEND_MESSAGE__DigitalInput__, this );
     m_DigitalInputList.Add( SEND_MESSAGE__DigitalInput__, SEND_MESSAGE );
     
     SOURCE_SELECTED = new Crestron.Logos.SplusObjects.AnalogInput( SOURCE_SELECTED__AnalogSerialInput__, this );
     m_AnalogInputList.Add( SOURCE_SELECTED__AnalogSerialInput__, SOURCE_SELECTED );
     
     VERSION__DOLLAR__ = new Crestron.Logos.SplusObjects.StringInput( VERSION__DOLLAR____AnalogSerialInput__, 5, this );
     m_StringInputList.Add( VERSION__DOLLAR____AnalogSerialInput__, VERSION__DOLLAR__ );
     
     TAG__DOLLAR__ = new Crestron.Logos.SplusObjects.StringInput( TAG__DOLLAR____AnalogSerialInput__, 5, this );
     m_StringInputList.Add( TAG__DOLLAR____AnalogSerialInput__, TAG__DOLLAR__ );
     
     MESSAGE_FROM_MEDIA_PLAYER__DOLLAR__ = new Crestron.Logos.SplusObjects.StringInput( MESSAGE_FROM_MEDIA_PLAYER__DOLLAR____AnalogSerialInput__, 255, this );
     m_StringInputList.Add( MESSAGE_FROM_MEDIA_PLAYER__DOLLAR____AnalogSerialInput__, MESSAGE_FROM_MEDIA_PLAYER__DOLLAR__ );
     
     // InOutArray is addressed from 1, hence i+1; the signal indices run 4 to 27, the base
     // constant plus i.
     DIRECTCONNECT_FROM_DEVICE__DOLLAR__ = new InOutArray<StringInput>( 24, this );
     for( uint i = 0; i < 24; i++ )
     {
         DIRECTCONNECT_FROM_DEVICE__DOLLAR__[i+1] = new Crestron.Logos.SplusObjects.StringInput( DIRECTCONNECT_FROM_DEVICE__DOLLAR____AnalogSerialInput__ + i, DIRECTCONNECT_FROM_DEVICE__DOLLAR____AnalogSerialInput__, 150, this );
         m_StringInputList.Add( DIRECTCONNECT_FROM_DEVICE__DOLLAR____AnalogSerialInput__ + i, DIRECTCONNECT_FROM_DEVICE__DOLLAR__[i+1] );
     }
     
     MESSAGE_TO_MEDIA_PLAYER__DOLLAR__ = new Crestron.Logos.SplusObjects.StringOutput( MESSAGE_TO_MEDIA_PLAYER__DOLLAR____AnalogSerialOutput__, this );
     m_StringOutputList.Add( MESSAGE_TO_MEDIA_PLAYER__DOLLAR____AnalogSerialOutput__, MESSAGE_TO_MEDIA_PLAYER__DOLLAR__ );
     
     // Every change handler is attached here, so no input event reaches the module logic before
     // this method has run.
     SEND_MESSAGE.OnDigitalPush.Add( new InputChangeHandlerWrapper( SEND_MESSAGE_OnPush_0, false ) );
     MESSAGE_FROM_MEDIA_PLAYER__DOLLAR__.OnSerialChange.Add( new InputChangeHandlerWrapper( MESSAGE_FROM_MEDIA_PLAYER__DOLLAR___OnChange_1, false ) );
     for( uint i = 0; i < 24; i++ )
         DIRECTCONNECT_FROM_DEVICE__DOLLAR__[i+1].OnSerialChange.Add( new InputChangeHandlerWrapper( DIRECTCONNECT_FROM_DEVICE__DOLLAR___OnChange_2, false ) );
     
     _SplusNVRAM.PopulateCustomAttributeList( true );
     
     NVRAM = _SplusNVRAM;
     
 }
 
public override void LogosSimplSharpInitialize()
 {
     // SENDMESSAGE calls this validator, so it must be created before any input event asks for a
     // message.
     _VALIDATOR = new MediaPlayerValidator();
     
 }
 
    
    public CrestronModuleClass_MEDIA_SERVER_MESSAGE_HANDLER_V1_0 ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}
    
    
    
    
    /// <summary>
    /// Digital and analog/serial signals are numbered separately, which is why the send input and
    /// the source input both use 0.
    /// </summary>
    const uint SEND_MESSAGE__DigitalInput__ = 0;
    const uint SOURCE_SELECTED__AnalogSerialInput__ = 0;
    const uint VERSION__DOLLAR____AnalogSerialInput__ = 1;
    const uint TAG__DOLLAR____AnalogSerialInput__ = 2;
    const uint MESSAGE_FROM_MEDIA_PLAYER__DOLLAR____AnalogSerialInput__ = 3;
    const uint MESSAGE_TO_MEDIA_PLAYER__DOLLAR____AnalogSerialOutput__ = 0;
    const uint DIRECTCONNECT_FROM_DEVICE__DOLLAR____AnalogSerialInput__ = 4;
    
    /// <summary>
    /// Returns 1 when the object is null and 0 otherwise.
    /// </summary>
    public int IsNull ( object obj ){ return (obj == null) ? 1 : 0 ; }
    
    /// <summary>
    /// These wrappers turn the boolean results of the event and mutex calls into 1 or 0.
    /// </summary>
    public class __CEvent__ : CEvent
    {
        public __CEvent__() {}
        public void Close() { base.Close(); }
        public int Reset() { return base.Reset() ? 1 : 0; }
        public int Set() { return base.Set() ? 1 : 0; }
        public int Wait( int timeOutInMs ) { return base.Wait( timeOutInMs ) ? 1 : 0; }
    }
    public class __CMutex__ : CMutex
    {
        public __CMutex__() {}
        public void Close() { base.Close(); }
        public void ReleaseMutex() { base.ReleaseMutex(); }
        public int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
    }
}
}
