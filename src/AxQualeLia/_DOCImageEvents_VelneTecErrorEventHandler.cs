namespace AxQualeLia {
    
    
    /// <summary>
    ///  Represents the method that will handle the  event of a <see cref='AxQualeLia.AxDOCImage'/>.
    /// </summary>
    /// <param name='sender'>
    ///  The source of the event.
    /// </param>
    /// <param name='e'>
    ///  A <see cref='AxQualeLia._DOCImageEvents_VelneTecErrorEvent'/> that contains the event data.
    /// </param>
    public delegate void _DOCImageEvents_VelneTecErrorEventHandler(object sender, _DOCImageEvents_VelneTecErrorEvent e);
}
