namespace LANNOLOR.Chart.Map
{
    using System;

public partial class Particle
{
    /// <summary>
    /// The native particle belongs to its particle class; only the reference is dropped.
    /// </summary>
    private unsafe void FreeHandle()
    {
        _mzParticle = null;
    }
}

public partial class ParticleClass
{
    /// <summary>
    /// The native class belongs to the particle data; only the reference is dropped.
    /// </summary>
    private unsafe void FreeHandle()
    {
        _mzParticleClass = null;
    }
}

public partial class ParticleVariable
{
    /// <summary>
    /// The native variable belongs to its particle class; only the reference is dropped.
    /// </summary>
    private unsafe void FreeHandle()
    {
        _mzParticleVariable = null;
    }
}

public partial class ParticleData
{
    /// <summary>
    /// The native data is handed in by its owner; only the reference is dropped.
    /// </summary>
    private unsafe void FreeHandle()
    {
        _mzParticleData = null;
    }
}

public partial class ParticleInstantaneousOverlay
{
    /// <summary>
    /// Creates an overlay owned by this object
    /// </summary>
    public unsafe ParticleInstantaneousOverlay()
    {
        _mzParticleInstantaneousOverlay = NativeMethods.Create<CMzParticleInstantaneousOverlay>("ParticleInstantaneousOverlay");
    }

    private unsafe void FreeHandle()
    {
        if (_mzParticleInstantaneousOverlay != null)
            NativeMethods.Delete(_mzParticleInstantaneousOverlay);
        _mzParticleInstantaneousOverlay = null;
    }
}

public partial class ParticleTrackOverlay
{
    /// <summary>
    /// Creates an overlay owned by this object
    /// </summary>
    public unsafe ParticleTrackOverlay()
    {
        _mzParticleTrackOverlay = NativeMethods.Create<CMzParticleTrackOverlay>("ParticleTrackOverlay");
    }

    private unsafe void FreeHandle()
    {
        if (_mzParticleTrackOverlay != null)
            NativeMethods.Delete(_mzParticleTrackOverlay);
        _mzParticleTrackOverlay = null;
    }
}

public partial class PointPresentation
{
    private unsafe void FreeHandle()
    {
        if (_mustDelete && _mzPointPresentation != null)
            NativeMethods.Delete(_mzPointPresentation);
        _mzPointPresentation = null;
    }
}

public partial class SegmentPresentation
{
    private unsafe void FreeHandle()
    {
        if (_mustDelete && _mzSegmentPresentation != null)
            NativeMethods.Delete(_mzSegmentPresentation);
        _mzSegmentPresentation = null;
    }
}

public partial class ProgressSocket
{
    private unsafe void FreeHandle()
    {
        if (_mzProgressSocket != null)
            NativeMethods.Delete(_mzProgressSocket);
        _mzProgressSocket = null;
    }
}

public partial class ParticleFileXmlNode
{
    private unsafe void FreeHandle()
    {
        if (_mzXmlNode != null)
            NativeMethods.Delete(_mzXmlNode);
        _mzXmlNode = null;
    }
}
}
