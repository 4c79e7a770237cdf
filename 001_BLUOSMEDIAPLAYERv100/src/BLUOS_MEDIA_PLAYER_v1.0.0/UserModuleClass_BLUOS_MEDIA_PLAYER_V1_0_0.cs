/*
 * Connects a set of SIMPL+ signals to a BluOSClient so that a control program can drive a BluOS
 * player and show its state. Push and change handlers, attached in LogosSplusInitialize, turn
 * digital, analog and serial inputs into single client calls such as DirectPlay, DirectVolume or
 * CrpcMessageIn. In the other direction, FunctionMain assigns public callback methods to the
 * client's update delegates and then calls Initialise with the module parameters; the client later
 * invokes those callbacks to write the feedback outputs. The client is created in
 * LogosSimplSharpInitialize, and every handler and FunctionMain reach it through the shared
 * G_BLUOS field. The line and URL callbacks also share the _TMP string buffer.
 */
using System;

using Crestron.SimplSharp;                          	// For Basic SIMPL# Classes
using Crestron.Logos.SplusObjects;
using Crestron.Logos.SplusLibrary;

using Ultamation.SimplSharp.BluOS;

namespace UserModule_BLUOS_MEDIA_PLAYER_V1_0_0
{
    /// <summary>
    /// Exposes the player's controls and feedback as SIMPL+ signals. Each signal field below is
    /// paired with an index constant, and LogosSplusInitialize wires each pair together.
    /// </summary>
    public class UserModuleClass_BLUOS_MEDIA_PLAYER_V1_0_0 : SplusObject
    {
        /// <summary>
        /// Digital input indices run 0 to 12 with no gaps. Each index is used both to construct its
        /// DigitalInput and as its key in m_DigitalInputList, so editing a value here moves where
        /// that signal is registered.
        /// </summary>
        private const uint DEBUG__DigitalInput__ = 0;
        private const uint PLAY__DigitalInput__ = 1;
        private const uint PAUSE__DigitalInput__ = 2;
        private const uint PLAYPAUSE__DigitalInput__ = 3;
        private const uint SKIP_BACK__DigitalInput__ = 4;
        private const uint SKIP_FWD__DigitalInput__ = 5;
        private const uint MUTE_ON__DigitalInput__ = 6;
        private const uint MUTE_OFF__DigitalInput__ = 7;
        private const uint REPEAT_ALL__DigitalInput__ = 8;
        private const uint REPEAT_TRACK__DigitalInput__ = 9;
        private const uint REPEAT_OFF__DigitalInput__ = 10;
        private const uint SHUFFLE_ON__DigitalInput__ = 11;
        private const uint SHUFFLE_OFF__DigitalInput__ = 12;
        /// <summary>
        /// Analog and serial inputs share one index sequence. The two analog inputs take 0 and 1,
        /// and the two string inputs continue with 2 and 3.
        /// </summary>
        private const uint VOLUME__POUND____AnalogSerialInput__ = 0;
        private const uint RECALL_PRESET__POUND____AnalogSerialInput__ = 1;
        private const uint LANGUAGE_CODE__DOLLAR____AnalogSerialInput__ = 2;
        private const uint CRPC_TO_DEVICE__DOLLAR____AnalogSerialInput__ = 3;
        /// <summary>
        /// Digital output indices run 0 to 13. PLAYPAUSE_OnPush_4 reads IS_PLAYING_FB and
        /// IS_STREAMING_FB back, so those two outputs also serve as the module's own record of play
        /// state.
        /// </summary>
        private const uint IS_OFFLINE_FB__DigitalOutput__ = 0;
        private const uint IS_PLAYING_FB__DigitalOutput__ = 1;
        private const uint IS_PAUSED_FB__DigitalOutput__ = 2;
        private const uint IS_STOPPED_FB__DigitalOutput__ = 3;
        private const uint IS_STREAMING_FB__DigitalOutput__ = 4;
        private const uint IS_CONNECTING_FB__DigitalOutput__ = 5;
        private const uint VOLUME_IS_FIXED_FB__DigitalOutput__ = 6;
        private const uint MUTE_ON_FB__DigitalOutput__ = 7;
        private const uint MUTE_OFF_FB__DigitalOutput__ = 8;
        private const uint REPEAT_ALL_FB__DigitalOutput__ = 9;
        private const uint REPEAT_TRACK_FB__DigitalOutput__ = 10;
        private const uint REPEAT_OFF_FB__DigitalOutput__ = 11;
        private const uint SHUFFLE_ON_FB__DigitalOutput__ = 12;
        private const uint SHUFFLE_OFF_FB__DigitalOutput__ = 13;
        /// <summary>
        /// Analog and serial outputs also share one sequence: four analog feedbacks at 0 to 3, then
        /// seven string feedbacks at 4 to 10.
        /// </summary>
        private const uint VOLUME_FB__POUND____AnalogSerialOutput__ = 0;
        private const uint VOLUME_DB_FB__POUND____AnalogSerialOutput__ = 1;
        private const uint CURRENT_SECS_FB__POUND____AnalogSerialOutput__ = 2;
        private const uint TOTAL_SECS_FB__POUND____AnalogSerialOutput__ = 3;
        private const uint PLAYER_NAME__DOLLAR____AnalogSerialOutput__ = 4;
        private const uint PLAYER_ICON_URL__DOLLAR____AnalogSerialOutput__ = 5;
        private const uint NOW_PLAYING_LINE1__DOLLAR____AnalogSerialOutput__ = 6;
        private const uint NOW_PLAYING_LINE2__DOLLAR____AnalogSerialOutput__ = 7;
        private const uint NOW_PLAYING_LINE3__DOLLAR____AnalogSerialOutput__ = 8;
        private const uint NOW_PLAYING_URL__DOLLAR____AnalogSerialOutput__ = 9;
        private const uint CRPC_FROM_DEVICE__DOLLAR____AnalogSerialOutput__ = 10;
        /// <summary>
        /// Parameter indices are keys into m_ParameterList. Their values reach the client only
        /// through the Initialise call at the end of FunctionMain.
        /// </summary>
        private const uint NAMEORIP__Parameter__ = 10;
        private const uint ZONE__Parameter__ = 11;
        private const uint CRPCPORT__Parameter__ = 12;
        private const uint ADAPTER__Parameter__ = 13;
        private const uint LANGUAGE__Parameter__ = 14;

        //SPlus Variables
        
        Crestron.Logos.SplusObjects.DigitalInput DEBUG;
        /// <summary>
        /// The push handler for PLAY calls DirectPlay whatever the feedback shows, unlike
        /// PLAYPAUSE, which checks the feedback first.
        /// </summary>
        Crestron.Logos.SplusObjects.DigitalInput PLAY;
        Crestron.Logos.SplusObjects.DigitalInput PAUSE;
        Crestron.Logos.SplusObjects.DigitalInput PLAYPAUSE;
        Crestron.Logos.SplusObjects.DigitalInput SKIP_BACK;
        Crestron.Logos.SplusObjects.DigitalInput SKIP_FWD;
        /// <summary>
        /// Mute, repeat and shuffle each use separate on and off inputs rather than a toggle, so
        /// each push sends one explicit state to the client.
        /// </summary>
        Crestron.Logos.SplusObjects.DigitalInput MUTE_ON;
        Crestron.Logos.SplusObjects.DigitalInput MUTE_OFF;
        Crestron.Logos.SplusObjects.DigitalInput REPEAT_ALL;
        Crestron.Logos.SplusObjects.DigitalInput REPEAT_TRACK;
        Crestron.Logos.SplusObjects.DigitalInput REPEAT_OFF;
        Crestron.Logos.SplusObjects.DigitalInput SHUFFLE_ON;
        Crestron.Logos.SplusObjects.DigitalInput SHUFFLE_OFF;
        /// <summary>
        /// Analog level that is forwarded unscaled to DirectVolume on every change.
        /// </summary>
        Crestron.Logos.SplusObjects.AnalogInput VOLUME__POUND__;
        Crestron.Logos.SplusObjects.AnalogInput RECALL_PRESET__POUND__;
        /// <summary>
        /// Holds at most four characters, the capacity set in LogosSplusInitialize. Each change is
        /// passed to SetLanguage.
        /// </summary>
        Crestron.Logos.SplusObjects.StringInput LANGUAGE_CODE__DOLLAR__;
        /// <summary>
        /// Free-form command text that is sent unparsed to CrpcMessageIn. Replies from the client
        /// arrive on CRPC_FROM_DEVICE through CRPCMESSAGEOUTCALLBACK.
        /// </summary>
        Crestron.Logos.SplusObjects.StringInput CRPC_TO_DEVICE__DOLLAR__;
        /// <summary>
        /// FunctionMain sets this to 1 before the client starts; after that only
        /// ONUPDATECONNECTIONSTATUS writes it.
        /// </summary>
        Crestron.Logos.SplusObjects.DigitalOutput IS_OFFLINE_FB;
        /// <summary>
        /// ONUPDATEDEVICESTATE writes IS_PLAYING_FB through IS_CONNECTING_FB together, so at most
        /// one of these five is high at any time.
        /// </summary>
        Crestron.Logos.SplusObjects.DigitalOutput IS_PLAYING_FB;
        Crestron.Logos.SplusObjects.DigitalOutput IS_PAUSED_FB;
        Crestron.Logos.SplusObjects.DigitalOutput IS_STOPPED_FB;
        Crestron.Logos.SplusObjects.DigitalOutput IS_STREAMING_FB;
        Crestron.Logos.SplusObjects.DigitalOutput IS_CONNECTING_FB;
        Crestron.Logos.SplusObjects.DigitalOutput VOLUME_IS_FIXED_FB;
        /// <summary>
        /// MUTE_ON_FB and MUTE_OFF_FB are written as a complementary pair from a single state
        /// value. SHUFFLE_ON_FB and SHUFFLE_OFF_FB are written the same way.
        /// </summary>
        Crestron.Logos.SplusObjects.DigitalOutput MUTE_ON_FB;
        Crestron.Logos.SplusObjects.DigitalOutput MUTE_OFF_FB;
        /// <summary>
        /// The three repeat feedbacks are exclusive: ONUPDATEDEVICEREPEAT raises at most one of
        /// them.
        /// </summary>
        Crestron.Logos.SplusObjects.DigitalOutput REPEAT_ALL_FB;
        Crestron.Logos.SplusObjects.DigitalOutput REPEAT_TRACK_FB;
        Crestron.Logos.SplusObjects.DigitalOutput REPEAT_OFF_FB;
        Crestron.Logos.SplusObjects.DigitalOutput SHUFFLE_ON_FB;
        Crestron.Logos.SplusObjects.DigitalOutput SHUFFLE_OFF_FB;
        /// <summary>
        /// The analog feedbacks take the ushort values from their callbacks unchanged.
        /// </summary>
        Crestron.Logos.SplusObjects.AnalogOutput VOLUME_FB__POUND__;
        Crestron.Logos.SplusObjects.AnalogOutput VOLUME_DB_FB__POUND__;
        Crestron.Logos.SplusObjects.AnalogOutput CURRENT_SECS_FB__POUND__;
        Crestron.Logos.SplusObjects.AnalogOutput TOTAL_SECS_FB__POUND__;
        /// <summary>
        /// String feedbacks are written with UpdateValue from the callbacks. PLAYER_NAME and
        /// PLAYER_ICON_URL are read from client properties instead of being passed in as arguments.
        /// </summary>
        Crestron.Logos.SplusObjects.StringOutput PLAYER_NAME__DOLLAR__;
        Crestron.Logos.SplusObjects.StringOutput PLAYER_ICON_URL__DOLLAR__;
        Crestron.Logos.SplusObjects.StringOutput NOW_PLAYING_LINE1__DOLLAR__;
        Crestron.Logos.SplusObjects.StringOutput NOW_PLAYING_LINE2__DOLLAR__;
        Crestron.Logos.SplusObjects.StringOutput NOW_PLAYING_LINE3__DOLLAR__;
        Crestron.Logos.SplusObjects.StringOutput NOW_PLAYING_URL__DOLLAR__;
        Crestron.Logos.SplusObjects.StringOutput CRPC_FROM_DEVICE__DOLLAR__;
        /// <summary>
        /// Name or address of the player, passed as a string to Initialise together with the port,
        /// adapter, zone and language parameters.
        /// </summary>
        Crestron.Logos.SplusObjects.StringParameter NAMEORIP;
        Crestron.Logos.SplusObjects.UShortParameter ZONE;
        Crestron.Logos.SplusObjects.UShortParameter CRPCPORT;
        Crestron.Logos.SplusObjects.UShortParameter ADAPTER;
        Crestron.Logos.SplusObjects.StringParameter LANGUAGE;
		
		/// <summary>
		/// The only client instance, created in LogosSimplSharpInitialize. Every input handler and
		/// FunctionMain dereference it, so it must exist before any of them runs.
		/// </summary>
		BluOSClient G_BLUOS;
		/// <summary>
		/// Shared ASCII scratch string with a capacity of 255 characters. The line and URL
		/// callbacks use it to convert incoming SimplSharpString values before writing them out.
		/// </summary>
		CrestronString _TMP;
		/// <summary>
		/// NVRAM structure, created in LogosSplusInitialize and handed to the base NVRAM property.
		/// </summary>
		SplusNVRAM _SplusNVRAM;
		
		
		
		///User Functions
        
        private object DEBUG_OnPush_0(Object __EventInfo__)
        {
            // The push calls Debug(1) and then asks the client to list discovered devices; the
            // release handler calls Debug(0). Debug stays on only while DEBUG is held. Like every
            // input handler here, this one sends any exception to ObjectCatchHandler, always runs
            // ObjectFinallyHandler, and returns this.
            Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
            try
            {
                Crestron.Logos.SplusObjects.SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                __context__.SourceCodeLine = 137;
                G_BLUOS.Debug(1);
                __context__.SourceCodeLine = 137;
                G_BLUOS.ListDiscoveredDevices();
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
            
        }
        
        /// <summary>
        /// Runs when DEBUG is released and calls Debug(0), undoing the Debug(1) sent on push.
        /// </summary>
        private object DEBUG_OnRelease_1(Object __EventInfo__)
        {
            Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
            try
            {
                Crestron.Logos.SplusObjects.SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                __context__.SourceCodeLine = 138;
                G_BLUOS.Debug(0);
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
            
        }
        
        /// <summary>
        /// Sends play directly, whatever the current feedback shows.
        /// </summary>
        private object PLAY_OnPush_2(Object __EventInfo__)
        {
            Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
            try
            {
                Crestron.Logos.SplusObjects.SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                __context__.SourceCodeLine = 140;
                G_BLUOS.DirectPlay();
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
            
        }
        
        /// <summary>
        /// Sends pause directly. PLAYPAUSE uses the same client call when it decides to pause.
        /// </summary>
        private object PAUSE_OnPush_3(Object __EventInfo__)
        {
            Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
            try
            {
                Crestron.Logos.SplusObjects.SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                __context__.SourceCodeLine = 141;
                G_BLUOS.DirectPause();
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
            
        }
        
        /// <summary>
        /// Chooses between pause and play from the module's own feedback outputs rather than by
        /// querying the device.
        /// </summary>
        private object PLAYPAUSE_OnPush_4(Object __EventInfo__)
        {
            Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
            try
            {
                Crestron.Logos.SplusObjects.SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                __context__.SourceCodeLine = 143;
                // Pauses when either playing or streaming is reported; otherwise plays. Example:
                // after ONUPDATEDEVICESTATE receives 4, IS_STREAMING_FB is 1, so a push pauses.
                // After 2 (paused) or 3 (stopped), both flags are 0 and a push plays. Before any
                // state update arrives, both flags are also 0, so the first push sends play.
                if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( Functions.TestForTrue ( IS_PLAYING_FB.Value ) || Functions.TestForTrue ( IS_STREAMING_FB.Value ) ))  ) ) 
                    {
                    __context__.SourceCodeLine = 143;
                    G_BLUOS.DirectPause();
                    }
                
                else 
                    { 
                    __context__.SourceCodeLine = 143;
                    G_BLUOS.DirectPlay();
                    }
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
            
        }
        
        /// <summary>
        /// Only a push is handled, so one push makes one DirectSkipBack call and holding the input
        /// does not repeat it.
        /// </summary>
        private object SKIP_BACK_OnPush_5(Object __EventInfo__)
        {
            Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
            try
            {
                Crestron.Logos.SplusObjects.SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                __context__.SourceCodeLine = 144;
                G_BLUOS.DirectSkipBack();
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
            
        }
        
        /// <summary>
        /// Skips forward with one DirectSkipFwd call per push, mirroring SKIP_BACK_OnPush_5.
        /// </summary>
        private object SKIP_FWD_OnPush_6(Object __EventInfo__)
        {
            Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
            try
            {
                Crestron.Logos.SplusObjects.SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                __context__.SourceCodeLine = 145;
                G_BLUOS.DirectSkipFwd();
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
            
        }
        
        /// <summary>
        /// Sends mute state 1. This handler does not set the mute feedback; that changes only when
        /// the client reports back through ONUPDATEDEVICEMUTE.
        /// </summary>
        private object MUTE_ON_OnPush_7(Object __EventInfo__)
        {
            Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
            try
            {
                Crestron.Logos.SplusObjects.SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                __context__.SourceCodeLine = 147;
                G_BLUOS.DirectMute(1);
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
            
        }
        
        /// <summary>
        /// Sends mute state 0. As with mute on, the feedback waits for the client's report.
        /// </summary>
        private object MUTE_OFF_OnPush_8(Object __EventInfo__)
        {
            Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
            try
            {
                Crestron.Logos.SplusObjects.SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                __context__.SourceCodeLine = 148;
                G_BLUOS.DirectMute(0);
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
            
        }
        
        /// <summary>
        /// The three repeat handlers send 0 for all, 1 for track and 2 for off.
        /// ONUPDATEDEVICEREPEAT decodes the same codes for feedback.
        /// </summary>
        private object REPEAT_ALL_OnPush_9(Object __EventInfo__)
        {
            Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
            try
            {
                Crestron.Logos.SplusObjects.SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                __context__.SourceCodeLine = 150;
                G_BLUOS.DirectRepeat(0);
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
            
        }
        
        /// <summary>
        /// Sends repeat code 1, which ONUPDATEDEVICEREPEAT maps to REPEAT_TRACK_FB.
        /// </summary>
        private object REPEAT_TRACK_OnPush_10(Object __EventInfo__)
        {
            Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
            try
            {
                Crestron.Logos.SplusObjects.SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                __context__.SourceCodeLine = 151;
                G_BLUOS.DirectRepeat(1);
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
            
        }
        
        /// <summary>
        /// Sends repeat code 2, which ONUPDATEDEVICEREPEAT maps to REPEAT_OFF_FB.
        /// </summary>
        private object REPEAT_OFF_OnPush_11(Object __EventInfo__)
        {
            Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
            try
            {
                Crestron.Logos.SplusObjects.SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                __context__.SourceCodeLine = 152;
                G_BLUOS.DirectRepeat(2);
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
            
        }
        
        /// <summary>
        /// Shuffle uses 1 for on and 0 for off, matching how ONUPDATEDEVICESHUFFLE sets the two
        /// shuffle feedbacks.
        /// </summary>
        private object SHUFFLE_ON_OnPush_12(Object __EventInfo__)
        {
            Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
            try
            {
                Crestron.Logos.SplusObjects.SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                __context__.SourceCodeLine = 154;
                G_BLUOS.DirectShuffle(1);
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
            
        }
        
        /// <summary>
        /// Sends shuffle state 0. SHUFFLE_OFF_FB rises only when the client reports that state
        /// back.
        /// </summary>
        private object SHUFFLE_OFF_OnPush_13(Object __EventInfo__)
        {
            Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
            try
            {
                Crestron.Logos.SplusObjects.SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                __context__.SourceCodeLine = 155;
                G_BLUOS.DirectShuffle(0);
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
            
        }
        
        /// <summary>
        /// Passes the new analog value as a ushort straight to DirectVolume. No scaling or clamping
        /// happens here, so any value from 0 to 65535 reaches the client.
        /// </summary>
        private object VOLUME__POUND___OnChange_14(Object __EventInfo__)
        {
            Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
            try
            {
                Crestron.Logos.SplusObjects.SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                __context__.SourceCodeLine = 157;
                G_BLUOS.DirectVolume(VOLUME__POUND__  .UshortValue);
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
            
        }
        
        /// <summary>
        /// Passes the analog value to RecallPreset as the preset number. Every value, including 0,
        /// is passed on as it is.
        /// </summary>
        private object RECALL_PRESET__POUND___OnChange_15(Object __EventInfo__)
        {
            Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
            try
            {
                Crestron.Logos.SplusObjects.SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                __context__.SourceCodeLine = 159;
                G_BLUOS.RecallPreset( RECALL_PRESET__POUND__  .UshortValue ) ; 
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
            
        }
        
        /// <summary>
        /// Converts the serial input to a SimplSharpString and passes the whole string to
        /// CrpcMessageIn, with no splitting or checking here.
        /// </summary>
        private object CRPC_TO_DEVICE__DOLLAR___OnChange_16(Object __EventInfo__)
        {
            Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
            try
            {
                Crestron.Logos.SplusObjects.SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                __context__.SourceCodeLine = 161;
                G_BLUOS.CrpcMessageIn( CRPC_TO_DEVICE__DOLLAR__ .ToSimplSharpString() ) ; 
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
            
        }
        
        /// <summary>
        /// Passes the new language code text to SetLanguage. This supplies a value in addition to
        /// the LANGUAGE parameter given to Initialise at start-up.
        /// </summary>
        private object LANGUAGE_CODE__DOLLAR___OnChange_17(Object __EventInfo__)
        {
            Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
            try
            {
                Crestron.Logos.SplusObjects.SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                __context__.SourceCodeLine = 163;
                G_BLUOS.SetLanguage( LANGUAGE_CODE__DOLLAR__ .ToSimplSharpString() ) ; 
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
            
        }
		
		/// <summary>
		/// FunctionMain assigns this to the client's CrpcMessageOut delegate. It converts each
		/// outgoing reply to a local string and writes it to CRPC_FROM_DEVICE. These callbacks have
		/// a finally block but no catch, so an exception raised here propagates back to the client
		/// that invoked it.
		/// </summary>
		public void CRPCMESSAGEOUTCALLBACK (SimplSharpString CRPCOUT)  // Delegate Method
		{
			CrestronString SUPERTEMP = new CrestronString( CrestronStringEncoding.eEncodingASCII, 255, this );
			try
			{
                // Callbacks start their context with SplusSimplSharpDelegateThreadStartCode, which
                // takes no event arguments, unlike the signal handlers.
                Crestron.Logos.SplusObjects.SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
				
				__context__.SourceCodeLine = 168;
				SUPERTEMP = CRPCOUT.ToString();
				__context__.SourceCodeLine = 169;
				CRPC_FROM_DEVICE__DOLLAR__  .UpdateValue ( SUPERTEMP  ) ;
			}
			finally { ObjectFinallyHandler(); }
			// END OF DELGATE METHOD
		}

		
		// Events from the C# UserModuleClass

		public void ONUPDATECONNECTIONSTATUS (ushort STATUS)  // Delegate Method
		{
			// Called through UpdateConnectionState; it inverts the connection status into the
			// offline flag.
			try
			{
				Crestron.Logos.SplusObjects.SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
				
				__context__ .SourceCodeLine = 172;
				// Works on STATUS values 0 and 1: 1 gives IS_OFFLINE_FB 0, and 0 gives 1.
				IS_OFFLINE_FB.Value = (ushort) ( (1 - STATUS) ) ; 
			}
			finally { ObjectFinallyHandler(); }
			// END OF DELGATE METHOD
		}
		
		/// <summary>
		/// Called through UpdateDeviceInfo. The name and icon URL come from the client's
		/// SpPlayerName and SpPlayerIconUrl properties rather than from the argument, so the client
		/// must set them before raising this callback.
		/// </summary>
		public void ONUPDATEDEVICEINFO (ushort STATE)  // Delegate Method
		{
			CrestronString SUPERTEMP = new CrestronString( CrestronStringEncoding.eEncodingASCII, 255, this );
			try
			{
				Crestron.Logos.SplusObjects.SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();

				__context__.SourceCodeLine = 177;
				// Each property is converted with ToString when this callback runs, and the name
				// is written before the icon URL.
				SUPERTEMP = G_BLUOS.SpPlayerName.ToString();
				__context__.SourceCodeLine = 178;
				PLAYER_NAME__DOLLAR__  .UpdateValue ( SUPERTEMP  ) ;
				__context__.SourceCodeLine = 179;
				SUPERTEMP = G_BLUOS.SpPlayerIconUrl.ToString();
				__context__.SourceCodeLine = 180;
				PLAYER_ICON_URL__DOLLAR__  .UpdateValue ( SUPERTEMP  ) ; 
			}
			finally { ObjectFinallyHandler(); }
			// END OF DELGATE METHOD
		}
		
		/// <summary>
		/// Called through UpdateDeviceState. It decodes one state code into five exclusive flags: 1
		/// playing, 2 paused, 3 stopped, 4 streaming, 5 connecting.
		/// </summary>
		public void ONUPDATEDEVICESTATE (ushort STATE)  // Delegate Method
		{
			try
			{
				Crestron.Logos.SplusObjects.SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();

				__context__.SourceCodeLine = 185;
				// All five flags are rewritten on every call, which clears the previous state.
				// Example: STATE 3 sets IS_STOPPED_FB and clears the other four. A code outside 1
				// to 5, such as 0, clears all five.
				IS_PLAYING_FB.Value = (ushort) ( Functions.BoolToInt ( STATE == 1 ) ) ; 
				__context__.SourceCodeLine = 186;
				IS_PAUSED_FB.Value = (ushort) ( Functions.BoolToInt ( STATE == 2 ) ) ; 
				__context__.SourceCodeLine = 187;
				IS_STOPPED_FB.Value = (ushort) ( Functions.BoolToInt ( STATE == 3 ) ) ; 
				__context__.SourceCodeLine = 188;
				IS_STREAMING_FB.Value = (ushort) ( Functions.BoolToInt ( STATE == 4 ) ) ; 
				__context__.SourceCodeLine = 189;
				IS_CONNECTING_FB.Value = (ushort) ( Functions.BoolToInt ( STATE == 5 ) ) ; 
			}
			finally { ObjectFinallyHandler(); }
			// END OF DELGATE METHOD
		}

		/// <summary>
		/// Called through UpdateDeviceVolume; the value is written to VOLUME_FB as received.
		/// </summary>
		public void ONUPDATEDEVICEVOLUME (ushort VAL)  // Delegate Method
		{
			try
			{
                Crestron.Logos.SplusObjects.SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
				
				__context__.SourceCodeLine = 191;
				VOLUME_FB__POUND__ .Value = VAL ; 
			}
			finally { ObjectFinallyHandler(); }
			// END OF DELGATE METHOD
		}
		
		/// <summary>
		/// Called through UpdateDeviceVolumeDb; the ushort is written unchanged, and this method
		/// does no conversion of its own.
		/// </summary>
		public void ONUPDATEDEVICEVOLUMEDB (ushort VAL)  // Delegate Method
		{
			try
			{
                Crestron.Logos.SplusObjects.SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
				
				__context__.SourceCodeLine = 192;
				VOLUME_DB_FB__POUND__ .Value = VAL ; 
			}
			finally { ObjectFinallyHandler(); }
			// END OF DELGATE METHOD
		}
		
		/// <summary>
		/// Called through UpdateDeviceVolumeFixed; STATE goes straight to the digital output
		/// without being mapped.
		/// </summary>
		public void ONUPDATEDEVICEVOLUMEFIXED (ushort STATE)  // Delegate Method
		{
			try
			{
				Crestron.Logos.SplusObjects.SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
				
				__context__.SourceCodeLine = 193;
				VOLUME_IS_FIXED_FB.Value = STATE ; 
			}
			finally { ObjectFinallyHandler(); }
			// END OF DELGATE METHOD
		}
		
		/// <summary>
		/// Called through UpdateDeviceMute. MUTE_ON_FB takes STATE and MUTE_OFF_FB takes 1 minus
		/// STATE, so STATE 1 gives on 1 and off 0, and STATE 0 gives on 0 and off 1.
		/// </summary>
		public void ONUPDATEDEVICEMUTE (ushort STATE)  // Delegate Method
		{
			try
			{
				Crestron.Logos.SplusObjects.SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
				
				__context__.SourceCodeLine = 194;
				MUTE_ON_FB.Value = STATE ; 
				__context__.SourceCodeLine = 194;
				MUTE_OFF_FB.Value = (ushort) ( (1 - STATE) ) ; 
			}
			finally { ObjectFinallyHandler(); }
			// END OF DELGATE METHOD
		}
		
		/// <summary>
		/// Called through UpdateDeviceRepeat. It decodes the same codes the REPEAT input handlers
		/// send.
		/// </summary>
		public void ONUPDATEDEVICEREPEAT (ushort STATE)  // Delegate Method
		{
			try
			{
				Crestron.Logos.SplusObjects.SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();

				__context__.SourceCodeLine = 197;
				// Example: STATE 1 sets REPEAT_TRACK_FB and clears the other two. A value above 2
				// clears all three.
				REPEAT_ALL_FB.Value = (ushort) ( Functions.BoolToInt ( STATE == 0 ) ) ; 
				__context__.SourceCodeLine = 198;
				REPEAT_TRACK_FB.Value = (ushort) ( Functions.BoolToInt ( STATE == 1 ) ) ; 
				__context__.SourceCodeLine = 199;
				REPEAT_OFF_FB.Value = (ushort) ( Functions.BoolToInt ( STATE == 2 ) ) ; 
			}
			finally { ObjectFinallyHandler(); }
			// END OF DELGATE METHOD
		}
		
		/// <summary>
		/// Called through UpdateDeviceShuffle. The on and off feedbacks are complementary, as with
		/// mute, so STATE 1 gives on 1 and off 0.
		/// </summary>
		public void ONUPDATEDEVICESHUFFLE (ushort STATE)  // Delegate Method
		{
			try
			{
                Crestron.Logos.SplusObjects.SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();

				__context__.SourceCodeLine = 201;
				SHUFFLE_ON_FB.Value = STATE ; 
				__context__.SourceCodeLine = 201;
				SHUFFLE_OFF_FB.Value = (ushort) ( (1 - STATE) ) ; 
			}
			finally { ObjectFinallyHandler(); }
			// END OF DELGATE METHOD
		}
		
		/// <summary>
		/// Called through UpdateDevicePosition. The elapsed seconds arrive as a ushort, so the
		/// value reaching this method is at most 65535.
		/// </summary>
		public void ONUPDATEDEVICEPOSITION (ushort VAL)  // Delegate Method
		{
			try
			{
                Crestron.Logos.SplusObjects.SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
				
				__context__.SourceCodeLine = 202;
				CURRENT_SECS_FB__POUND__ .Value = VAL ; 
			}
			finally { ObjectFinallyHandler(); }
			// END OF DELGATE METHOD
		}
		
		/// <summary>
		/// Called through UpdateDeviceLength. The value is written to TOTAL_SECS_FB unchanged and
		/// has the same ushort range as the position.
		/// </summary>
		public void ONUPDATEDEVICELENGTH (ushort VAL)  // Delegate Method
		{
			try
			{
                Crestron.Logos.SplusObjects.SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();

				__context__.SourceCodeLine = 203;
				TOTAL_SECS_FB__POUND__ .Value = VAL ; 
			}
			finally { ObjectFinallyHandler(); }
			// END OF DELGATE METHOD
		}
		
		public void ONUPDATEDEVICELINE1 (SimplSharpString STR)  // Delegate Method
		{
			try
			{
                Crestron.Logos.SplusObjects.SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();

				__context__.SourceCodeLine = 205;
				_TMP = STR.ToString();
				__context__.SourceCodeLine = 205;
				NOW_PLAYING_LINE1__DOLLAR__  .UpdateValue ( _TMP  ) ; 
			}
			finally { ObjectFinallyHandler(); }
			// END OF DELGATE METHOD
		}
		
		/// <summary>
		/// Uses the same conversion as ONUPDATEDEVICELINE1 but writes to the second now-playing
		/// line.
		/// </summary>
		public void ONUPDATEDEVICELINE2 (SimplSharpString STR)  // Delegate Method
		{
			try
			{
                Crestron.Logos.SplusObjects.SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();

				__context__.SourceCodeLine = 206;
				_TMP = STR.ToString();
				__context__.SourceCodeLine = 206;
				NOW_PLAYING_LINE2__DOLLAR__  .UpdateValue ( _TMP  ) ; 
			}
			finally { ObjectFinallyHandler(); }
			// END OF DELGATE METHOD
		}
		
		/// <summary>
		/// Writes the third now-playing line by way of _TMP.
		/// </summary>
		public void ONUPDATEDEVICELINE3 (SimplSharpString STR)  // Delegate Method
		{
			try
			{
                Crestron.Logos.SplusObjects.SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();

				__context__.SourceCodeLine = 207;
				_TMP = STR.ToString();
				__context__.SourceCodeLine = 207;
				NOW_PLAYING_LINE3__DOLLAR__  .UpdateValue ( _TMP  ) ; 
			}
			finally { ObjectFinallyHandler(); }
			// END OF DELGATE METHOD
		}
		
		/// <summary>
		/// Writes the now-playing URL by way of _TMP.
		/// </summary>
		public void ONUPDATEDEVICEURL (SimplSharpString STR)  // Delegate Method
		{
			try
			{
                Crestron.Logos.SplusObjects.SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
				
				__context__.SourceCodeLine = 208;
				_TMP = STR.ToString();
				__context__.SourceCodeLine = 208;
				NOW_PLAYING_URL__DOLLAR__  .UpdateValue ( _TMP  ) ; 
			}
			finally { ObjectFinallyHandler(); }
			// END OF DELGATE METHOD
		}
		
		
		
        /// <summary>
        /// Marks the player offline, connects each client update delegate to its callback, and then
        /// calls Initialise with the five parameters. Any exception goes to ObjectCatchHandler.
        /// </summary>
        public override object FunctionMain (object __obj__)
        {
			// INITIALIZE / CHECK ONLINE
			try
			{
                Crestron.Logos.SplusObjects.SplusExecutionContext __context__ = SplusFunctionMainStartCode();
				__context__ .SourceCodeLine = 216;
				// The offline flag is raised before anything else, so the output reads 1 until
				// ONUPDATECONNECTIONSTATUS reports otherwise.
				IS_OFFLINE_FB.Value = 1 ;
                
			// REGISTER CALLBACKS FOR EVENTS
			// this is the method that C# code can call to send events to SIMPL+
			
				__context__ .SourceCodeLine = 219;
				// Each assignment replaces whatever delegate that client member already held. All
				// sixteen are set before Initialise, so the client has a handler for each kind of
				// update once it starts.
				G_BLUOS.UpdateConnectionState = ONUPDATECONNECTIONSTATUS;
				
				// command line responses from BluOS unit
				__context__ .SourceCodeLine = 222;
				G_BLUOS.CrpcMessageOut = CRPCMESSAGEOUTCALLBACK ; 
				
				__context__ .SourceCodeLine = 225;
				G_BLUOS.UpdateDeviceInfo = ONUPDATEDEVICEINFO; // includes player name and icon url
				__context__ .SourceCodeLine = 226;
				G_BLUOS.UpdateDeviceState = ONUPDATEDEVICESTATE;

				__context__ .SourceCodeLine = 228;
				G_BLUOS.UpdateDeviceVolume = ONUPDATEDEVICEVOLUME;
				__context__ .SourceCodeLine = 229;
				G_BLUOS.UpdateDeviceVolumeDb = ONUPDATEDEVICEVOLUMEDB;
				__context__ .SourceCodeLine = 230;
				G_BLUOS.UpdateDeviceVolumeFixed = ONUPDATEDEVICEVOLUMEFIXED;
				__context__ .SourceCodeLine = 231;
				G_BLUOS.UpdateDeviceMute = ONUPDATEDEVICEMUTE;

				__context__ .SourceCodeLine = 233;
				G_BLUOS.UpdateDeviceRepeat = ONUPDATEDEVICEREPEAT;
				__context__ .SourceCodeLine = 234;
				G_BLUOS.UpdateDeviceShuffle = ONUPDATEDEVICESHUFFLE;
				__context__ .SourceCodeLine = 235;
				G_BLUOS.UpdateDevicePosition = ONUPDATEDEVICEPOSITION;
				__context__ .SourceCodeLine = 236;
				G_BLUOS.UpdateDeviceLength = ONUPDATEDEVICELENGTH;

				__context__ .SourceCodeLine = 238;
				G_BLUOS.UpdateDeviceLine1 = ONUPDATEDEVICELINE1;
				__context__ .SourceCodeLine = 239;
				G_BLUOS.UpdateDeviceLine2 = ONUPDATEDEVICELINE2;
				__context__ .SourceCodeLine = 240;
				G_BLUOS.UpdateDeviceLine3 = ONUPDATEDEVICELINE3;
				__context__ .SourceCodeLine = 241;
				G_BLUOS.UpdateDeviceUrl = ONUPDATEDEVICEURL;
							
			// INITIALISE BluOS class instance with port, adapter, name or IP, zone, language
			// this method sends parameters to the C# UserModuleClass.
			__context__ .SourceCodeLine = 243;
			// Arguments go in the order port, adapter, name or address, zone, language. This is
			// the only place the module parameters are read.
			G_BLUOS.Initialise( CRPCPORT.Value, ADAPTER.Value, NAMEORIP.ToSimplSharpString() , ZONE.Value, LANGUAGE.ToSimplSharpString() ) ; 
			}
			catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(); };
			// Returns the object it was given.
			return __obj__;
            
        }

        /// <summary>
        /// Builds every signal object with its index constant, registers it in the matching
        /// base-class list, and then attaches the input handlers. The fields assigned here must
        /// exist before any handler or callback touches them.
        /// </summary>
        public override void LogosSplusInitialize()
        {
            // NVRAM and the shared _TMP buffer are created before the signals. _TMP gets ASCII
            // encoding and a 255-character capacity.
            _SplusNVRAM = new SplusNVRAM( this );
            _TMP = new CrestronString( CrestronStringEncoding.eEncodingASCII, 255, this );
            
            // Each signal is constructed with its index and then added under that same index, so
            // the two arguments must use the same constant.
            DEBUG = new Crestron.Logos.SplusObjects.DigitalInput( DEBUG__DigitalInput__, this );
            m_DigitalInputList.Add( DEBUG__DigitalInput__, DEBUG );
            
            PLAY = new Crestron.Logos.SplusObjects.DigitalInput( PLAY__DigitalInput__, this );
            m_DigitalInputList.Add( PLAY__DigitalInput__, PLAY );
            
            PAUSE = new Crestron.Logos.SplusObjects.DigitalInput( PAUSE__DigitalInput__, this );
            m_DigitalInputList.Add( PAUSE__DigitalInput__, PAUSE );
            
            PLAYPAUSE = new Crestron.Logos.SplusObjects.DigitalInput( PLAYPAUSE__DigitalInput__, this );
            m_DigitalInputList.Add( PLAYPAUSE__DigitalInput__, PLAYPAUSE );
            
            SKIP_BACK = new Crestron.Logos.SplusObjects.DigitalInput( SKIP_BACK__DigitalInput__, this );
            m_DigitalInputList.Add( SKIP_BACK__DigitalInput__, SKIP_BACK );
            
            SKIP_FWD = new Crestron.Logos.SplusObjects.DigitalInput( SKIP_FWD__DigitalInput__, this );
            m_DigitalInputList.Add( SKIP_FWD__DigitalInput__, SKIP_FWD );
            
            MUTE_ON = new Crestron.Logos.SplusObjects.DigitalInput( MUTE_ON__DigitalInput__, this );
            m_DigitalInputList.Add( MUTE_ON__DigitalInput__, MUTE_ON );
            
            MUTE_OFF = new Crestron.Logos.SplusObjects.DigitalInput( MUTE_OFF__DigitalInput__, this );
            m_DigitalInputList.Add( MUTE_OFF__DigitalInput__, MUTE_OFF );
            
            REPEAT_ALL = new Crestron.Logos.SplusObjects.DigitalInput( REPEAT_ALL__DigitalInput__, this );
            m_DigitalInputList.Add( REPEAT_ALL__DigitalInput__, REPEAT_ALL );
            
            REPEAT_TRACK = new Crestron.Logos.SplusObjects.DigitalInput( REPEAT_TRACK__DigitalInput__, this );
            m_DigitalInputList.Add( REPEAT_TRACK__DigitalInput__, REPEAT_TRACK );
            
            REPEAT_OFF = new Crestron.Logos.SplusObjects.DigitalInput( REPEAT_OFF__DigitalInput__, this );
            m_DigitalInputList.Add( REPEAT_OFF__DigitalInput__, REPEAT_OFF );
            
            SHUFFLE_ON = new Crestron.Logos.SplusObjects.DigitalInput( SHUFFLE_ON__DigitalInput__, this );
            m_DigitalInputList.Add( SHUFFLE_ON__DigitalInput__, SHUFFLE_ON );
            
            SHUFFLE_OFF = new Crestron.Logos.SplusObjects.DigitalInput( SHUFFLE_OFF__DigitalInput__, this );
            m_DigitalInputList.Add( SHUFFLE_OFF__DigitalInput__, SHUFFLE_OFF );
            
            IS_OFFLINE_FB = new Crestron.Logos.SplusObjects.DigitalOutput( IS_OFFLINE_FB__DigitalOutput__, this );
            m_DigitalOutputList.Add( IS_OFFLINE_FB__DigitalOutput__, IS_OFFLINE_FB );
            
            IS_PLAYING_FB = new Crestron.Logos.SplusObjects.DigitalOutput( IS_PLAYING_FB__DigitalOutput__, this );
            m_DigitalOutputList.Add( IS_PLAYING_FB__DigitalOutput__, IS_PLAYING_FB );
            
            IS_PAUSED_FB = new Crestron.Logos.SplusObjects.DigitalOutput( IS_PAUSED_FB__DigitalOutput__, this );
            m_DigitalOutputList.Add( IS_PAUSED_FB__DigitalOutput__, IS_PAUSED_FB );
            
            IS_STOPPED_FB = new Crestron.Logos.SplusObjects.DigitalOutput( IS_STOPPED_FB__DigitalOutput__, this );
            m_DigitalOutputList.Add( IS_STOPPED_FB__DigitalOutput__, IS_STOPPED_FB );
            
            IS_STREAMING_FB = new Crestron.Logos.SplusObjects.DigitalOutput( IS_STREAMING_FB__DigitalOutput__, this );
            m_DigitalOutputList.Add( IS_STREAMING_FB__DigitalOutput__, IS_STREAMING_FB );
            
            IS_CONNECTING_FB = new Crestron.Logos.SplusObjects.DigitalOutput( IS_CONNECTING_FB__DigitalOutput__, this );
            m_DigitalOutputList.Add( IS_CONNECTING_FB__DigitalOutput__, IS_CONNECTING_FB );
            
            VOLUME_IS_FIXED_FB = new Crestron.Logos.SplusObjects.DigitalOutput( VOLUME_IS_FIXED_FB__DigitalOutput__, this );
            m_DigitalOutputList.Add( VOLUME_IS_FIXED_FB__DigitalOutput__, VOLUME_IS_FIXED_FB );
            
            MUTE_ON_FB = new Crestron.Logos.SplusObjects.DigitalOutput( MUTE_ON_FB__DigitalOutput__, this );
            m_DigitalOutputList.Add( MUTE_ON_FB__DigitalOutput__, MUTE_ON_FB );
            
            MUTE_OFF_FB = new Crestron.Logos.SplusObjects.DigitalOutput( MUTE_OFF_FB__DigitalOutput__, this );
            m_DigitalOutputList.Add( MUTE_OFF_FB__DigitalOutput__, MUTE_OFF_FB );
            
            REPEAT_ALL_FB = new Crestron.Logos.SplusObjects.DigitalOutput( REPEAT_ALL_FB__DigitalOutput__, this );
            m_DigitalOutputList.Add( REPEAT_ALL_FB__DigitalOutput__, REPEAT_ALL_FB );
            
            REPEAT_TRACK_FB = new Crestron.Logos.SplusObjects.DigitalOutput( REPEAT_TRACK_FB__DigitalOutput__, this );
            m_DigitalOutputList.Add( REPEAT_TRACK_FB__DigitalOutput__, REPEAT_TRACK_FB );
            
            REPEAT_OFF_FB = new Crestron.Logos.SplusObjects.DigitalOutput( REPEAT_OFF_FB__DigitalOutput__, this );
            m_DigitalOutputList.Add( REPEAT_OFF_FB__DigitalOutput__, REPEAT_OFF_FB );
            
            SHUFFLE_ON_FB = new Crestron.Logos.SplusObjects.DigitalOutput( SHUFFLE_ON_FB__DigitalOutput__, this );
            m_DigitalOutputList.Add( SHUFFLE_ON_FB__DigitalOutput__, SHUFFLE_ON_FB );
            
            SHUFFLE_OFF_FB = new Crestron.Logos.SplusObjects.DigitalOutput( SHUFFLE_OFF_FB__DigitalOutput__, this );
            m_DigitalOutputList.Add( SHUFFLE_OFF_FB__DigitalOutput__, SHUFFLE_OFF_FB );
            
            VOLUME__POUND__ = new Crestron.Logos.SplusObjects.AnalogInput( VOLUME__POUND____AnalogSerialInput__, this );
            m_AnalogInputList.Add( VOLUME__POUND____AnalogSerialInput__, VOLUME__POUND__ );
            
            RECALL_PRESET__POUND__ = new Crestron.Logos.SplusObjects.AnalogInput( RECALL_PRESET__POUND____AnalogSerialInput__, this );
            m_AnalogInputList.Add( RECALL_PRESET__POUND____AnalogSerialInput__, RECALL_PRESET__POUND__ );
            
            VOLUME_FB__POUND__ = new Crestron.Logos.SplusObjects.AnalogOutput( VOLUME_FB__POUND____AnalogSerialOutput__, this );
            m_AnalogOutputList.Add( VOLUME_FB__POUND____AnalogSerialOutput__, VOLUME_FB__POUND__ );
            
            VOLUME_DB_FB__POUND__ = new Crestron.Logos.SplusObjects.AnalogOutput( VOLUME_DB_FB__POUND____AnalogSerialOutput__, this );
            m_AnalogOutputList.Add( VOLUME_DB_FB__POUND____AnalogSerialOutput__, VOLUME_DB_FB__POUND__ );
            
            CURRENT_SECS_FB__POUND__ = new Crestron.Logos.SplusObjects.AnalogOutput( CURRENT_SECS_FB__POUND____AnalogSerialOutput__, this );
            m_AnalogOutputList.Add( CURRENT_SECS_FB__POUND____AnalogSerialOutput__, CURRENT_SECS_FB__POUND__ );
            
            TOTAL_SECS_FB__POUND__ = new Crestron.Logos.SplusObjects.AnalogOutput( TOTAL_SECS_FB__POUND____AnalogSerialOutput__, this );
            m_AnalogOutputList.Add( TOTAL_SECS_FB__POUND____AnalogSerialOutput__, TOTAL_SECS_FB__POUND__ );
            
            // The language code input is limited to 4 characters.
            LANGUAGE_CODE__DOLLAR__ = new Crestron.Logos.SplusObjects.StringInput( LANGUAGE_CODE__DOLLAR____AnalogSerialInput__, 4, this );
            m_StringInputList.Add( LANGUAGE_CODE__DOLLAR____AnalogSerialInput__, LANGUAGE_CODE__DOLLAR__ );
            
            // The command input holds up to 255 characters, the same size as the local buffers in
            // the callbacks.
            CRPC_TO_DEVICE__DOLLAR__ = new Crestron.Logos.SplusObjects.StringInput( CRPC_TO_DEVICE__DOLLAR____AnalogSerialInput__, 255, this );
            m_StringInputList.Add( CRPC_TO_DEVICE__DOLLAR____AnalogSerialInput__, CRPC_TO_DEVICE__DOLLAR__ );
            
            PLAYER_NAME__DOLLAR__ = new Crestron.Logos.SplusObjects.StringOutput( PLAYER_NAME__DOLLAR____AnalogSerialOutput__, this );
            m_StringOutputList.Add( PLAYER_NAME__DOLLAR____AnalogSerialOutput__, PLAYER_NAME__DOLLAR__ );
            
            PLAYER_ICON_URL__DOLLAR__ = new Crestron.Logos.SplusObjects.StringOutput( PLAYER_ICON_URL__DOLLAR____AnalogSerialOutput__, this );
            m_StringOutputList.Add( PLAYER_ICON_URL__DOLLAR____AnalogSerialOutput__, PLAYER_ICON_URL__DOLLAR__ );
            
            NOW_PLAYING_LINE1__DOLLAR__ = new Crestron.Logos.SplusObjects.StringOutput( NOW_PLAYING_LINE1__DOLLAR____AnalogSerialOutput__, this );
            m_StringOutputList.Add( NOW_PLAYING_LINE1__DOLLAR____AnalogSerialOutput__, NOW_PLAYING_LINE1__DOLLAR__ );
            
            NOW_PLAYING_LINE2__DOLLAR__ = new Crestron.Logos.SplusObjects.StringOutput( NOW_PLAYING_LINE2__DOLLAR____AnalogSerialOutput__, this );
            m_StringOutputList.Add( NOW_PLAYING_LINE2__DOLLAR____AnalogSerialOutput__, NOW_PLAYING_LINE2__DOLLAR__ );
            
            NOW_PLAYING_LINE3__DOLLAR__ = new Crestron.Logos.SplusObjects.StringOutput( NOW_PLAYING_LINE3__DOLLAR____AnalogSerialOutput__, this );
            m_StringOutputList.Add( NOW_PLAYING_LINE3__DOLLAR____AnalogSerialOutput__, NOW_PLAYING_LINE3__DOLLAR__ );
            
            NOW_PLAYING_URL__DOLLAR__ = new Crestron.Logos.SplusObjects.StringOutput( NOW_PLAYING_URL__DOLLAR____AnalogSerialOutput__, this );
            m_StringOutputList.Add( NOW_PLAYING_URL__DOLLAR____AnalogSerialOutput__, NOW_PLAYING_URL__DOLLAR__ );
            
            CRPC_FROM_DEVICE__DOLLAR__ = new Crestron.Logos.SplusObjects.StringOutput( CRPC_FROM_DEVICE__DOLLAR____AnalogSerialOutput__, this );
            m_StringOutputList.Add( CRPC_FROM_DEVICE__DOLLAR____AnalogSerialOutput__, CRPC_FROM_DEVICE__DOLLAR__ );
            
            // ZONE, CRPCPORT and ADAPTER are registered as ushort parameters; NAMEORIP and
            // LANGUAGE follow as string parameters.
            ZONE = new Crestron.Logos.SplusObjects.UShortParameter( ZONE__Parameter__, this );
            m_ParameterList.Add( ZONE__Parameter__, ZONE );
            
            CRPCPORT = new Crestron.Logos.SplusObjects.UShortParameter( CRPCPORT__Parameter__, this );
            m_ParameterList.Add( CRPCPORT__Parameter__, CRPCPORT );
            
            ADAPTER = new Crestron.Logos.SplusObjects.UShortParameter( ADAPTER__Parameter__, this );
            m_ParameterList.Add( ADAPTER__Parameter__, ADAPTER );
            
            NAMEORIP = new Crestron.Logos.SplusObjects.StringParameter( NAMEORIP__Parameter__, this );
            m_ParameterList.Add( NAMEORIP__Parameter__, NAMEORIP );
            
            LANGUAGE = new Crestron.Logos.SplusObjects.StringParameter( LANGUAGE__Parameter__, this );
            m_ParameterList.Add( LANGUAGE__Parameter__, LANGUAGE );
            
            
            // DEBUG is the only input with both push and release handlers. The other digital
            // inputs react to push only, and the analog and serial inputs to change events.
            DEBUG.OnDigitalPush.Add( new Crestron.Logos.SplusObjects.InputChangeHandlerWrapper( DEBUG_OnPush_0, false ) );
            DEBUG.OnDigitalRelease.Add( new Crestron.Logos.SplusObjects.InputChangeHandlerWrapper( DEBUG_OnRelease_1, false ) );
            PLAY.OnDigitalPush.Add( new Crestron.Logos.SplusObjects.InputChangeHandlerWrapper( PLAY_OnPush_2, false ) );
            PAUSE.OnDigitalPush.Add( new Crestron.Logos.SplusObjects.InputChangeHandlerWrapper( PAUSE_OnPush_3, false ) );
            PLAYPAUSE.OnDigitalPush.Add( new Crestron.Logos.SplusObjects.InputChangeHandlerWrapper( PLAYPAUSE_OnPush_4, false ) );
            SKIP_BACK.OnDigitalPush.Add( new Crestron.Logos.SplusObjects.InputChangeHandlerWrapper( SKIP_BACK_OnPush_5, false ) );
            SKIP_FWD.OnDigitalPush.Add( new Crestron.Logos.SplusObjects.InputChangeHandlerWrapper( SKIP_FWD_OnPush_6, false ) );
            MUTE_ON.OnDigitalPush.Add( new Crestron.Logos.SplusObjects.InputChangeHandlerWrapper( MUTE_ON_OnPush_7, false ) );
            MUTE_OFF.OnDigitalPush.Add( new Crestron.Logos.SplusObjects.InputChangeHandlerWrapper( MUTE_OFF_OnPush_8, false ) );
            REPEAT_ALL.OnDigitalPush.Add( new Crestron.Logos.SplusObjects.InputChangeHandlerWrapper( REPEAT_ALL_OnPush_9, false ) );
            REPEAT_TRACK.OnDigitalPush.Add( new Crestron.Logos.SplusObjects.InputChangeHandlerWrapper( REPEAT_TRACK_OnPush_10, false ) );
            REPEAT_OFF.OnDigitalPush.Add( new Crestron.Logos.SplusObjects.InputChangeHandlerWrapper( REPEAT_OFF_OnPush_11, false ) );
            SHUFFLE_ON.OnDigitalPush.Add( new Crestron.Logos.SplusObjects.InputChangeHandlerWrapper( SHUFFLE_ON_OnPush_12, false ) );
            SHUFFLE_OFF.OnDigitalPush.Add( new Crestron.Logos.SplusObjects.InputChangeHandlerWrapper( SHUFFLE_OFF_OnPush_13, false ) );
            VOLUME__POUND__.OnAnalogChange.Add( new Crestron.Logos.SplusObjects.InputChangeHandlerWrapper( VOLUME__POUND___OnChange_14, false ) );
            RECALL_PRESET__POUND__.OnAnalogChange.Add( new Crestron.Logos.SplusObjects.InputChangeHandlerWrapper( RECALL_PRESET__POUND___OnChange_15, false ) );
            CRPC_TO_DEVICE__DOLLAR__.OnSerialChange.Add( new Crestron.Logos.SplusObjects.InputChangeHandlerWrapper( CRPC_TO_DEVICE__DOLLAR___OnChange_16, false ) );
            LANGUAGE_CODE__DOLLAR__.OnSerialChange.Add( new Crestron.Logos.SplusObjects.InputChangeHandlerWrapper( LANGUAGE_CODE__DOLLAR___OnChange_17, false ) );
            // Fills the NVRAM structure's attribute list and then assigns the structure to the
            // base NVRAM property.
            _SplusNVRAM.PopulateCustomAttributeList( true );
            
            NVRAM = _SplusNVRAM;
            
            }
        
        /// <summary>
        /// Creates the BluOSClient that G_BLUOS holds. Nothing else in this class assigns that
        /// field.
        /// </summary>
        public override void LogosSimplSharpInitialize()
        {
            G_BLUOS = new BluOSClient();
        }
        
        /// <summary>
        /// Passes the instance name, reference ID and encoding straight to the SplusObject base.
        /// </summary>
        public UserModuleClass_BLUOS_MEDIA_PLAYER_V1_0_0 ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}
        
        
        /// <summary>
        /// Returns 1 for a null reference and 0 otherwise, an integer result rather than a bool.
        /// </summary>
        public int IsNull( object obj )
        {
            if (obj == null)
            {
                return 1;
            }
            return 0;
        }
        
        /// <summary>
        /// Static, so one CCriticalSection is shared by every instance of this module class.
        /// </summary>
        private static CCriticalSection g_criticalSection = new CCriticalSection();
        
		/// <summary>
		/// Declares no members of its own; its constructor only passes the owning module to
		/// SplusStructureBase.
		/// </summary>
		[SplusStructAttribute(-1, true, false)]
        public class SplusNVRAM : SplusStructureBase
        {
            public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
        }
        
		
		#region Event class
		
        /// <summary>
        /// SplusEvent owns the delegate and the invoking method to 
        /// raise the event.  The object also contains an public property
        /// that exposes this object to the user module object, so that the 
        /// user module object can subscribe a callback (event handler) to this 
        /// event object.
        /// 
        /// The invoking method gets called when the class object needs to raise the event.
        /// It will notify all the subscribers of the event, thus "Raise Event".
        /// 
        /// </summary>
        /// 
        public class __CEvent__ : CEvent
        {		
            ///
            /// Constructor
            ///
            public __CEvent__() {}
			
            /// <summary>
            /// Forwards to the base Close. The other wrapper methods here turn the base bool
            /// results into 1 or 0.
            /// </summary>
            public void Close() { base.Close(); }
            
            public int Reset() 
            {
                // Returns 1 when the base Reset returns true and 0 otherwise.
                return base.Reset() ? 1 : 0;
            }
            
            public int Set()
            { 
                // Returns 1 when the base Set returns true and 0 otherwise.
                return base.Set() ? 1 : 0;
            }
            
            /// <summary>
            /// Waits through the base class for up to timeOutInMs milliseconds. Returns 1 when the
            /// base Wait returns true and 0 otherwise.
            /// </summary>
            public int Wait( int timeOutInMs )
            {
                return base.Wait( timeOutInMs ) ? 1 : 0;
            }
        }
        #endregion
        
		#region Wait class

        /// <summary>
        /// CMutex: wrapper class around SimplSharp.CMutex class.
        /// </summary>	
		public class __CMutex__ : Crestron.SimplSharp.CMutex
		{
			///
			/// Constructor
			///
			public __CMutex__() {}
			
			/// <summary>
			/// Closes the underlying mutex through the base class.
			/// </summary>
			public void Close() { base.Close(); }
            
            /// <summary>
            /// Forwards to the base ReleaseMutex with no added logic.
            /// </summary>
            public void ReleaseMutex()
            {
				base.ReleaseMutex();
			}
			
			/// <summary>
			/// Returns 1 when the base WaitForMutex returns true and 0 otherwise.
			/// </summary>
			public int WaitForMutex()
            {
				return base.WaitForMutex() ? 1 : 0;
			}  
		}
		
        #endregion
    }

}
