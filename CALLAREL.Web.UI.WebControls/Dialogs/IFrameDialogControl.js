// The client control of IFrameDialog: a DialogControl whose body is a frame.
Type.registerNamespace('CALLAREL');

CALLAREL.IFrameDialogControl = function (element) {
    CALLAREL.IFrameDialogControl.initializeBase(this, [element]);
    this._FrameUrl = null;
    this._loadOnInit = false;
    this._frameLoaded = false;
};

CALLAREL.IFrameDialogControl.prototype = {
    initialize: function () {
        CALLAREL.IFrameDialogControl.callBaseMethod(this, 'initialize');
        if (this._loadOnInit) {
            this._loadFrame();
        }
    },

    // The frame loads FrameUrl when first shown, and frameUrl whenever one is given.
    show: function (title, content, frameUrl) {
        if (frameUrl) {
            this._FrameUrl = frameUrl;
            this._frameLoaded = false;
        }
        if (!this._frameLoaded) {
            this._loadFrame();
        }
        CALLAREL.IFrameDialogControl.callBaseMethod(this, 'show', [title, content]);
    },

    _loadFrame: function () {
        if (this._FrameUrl) {
            this.get_element().getElementsByTagName('iframe')[0].src = this._FrameUrl;
            this._frameLoaded = true;
        }
    },

    get_FrameUrl: function () { return this._FrameUrl; },
    set_FrameUrl: function (value) { this._FrameUrl = value; },
    get_loadOnInit: function () { return this._loadOnInit; },
    set_loadOnInit: function (value) { this._loadOnInit = value; }
};

CALLAREL.IFrameDialogControl.registerClass('CALLAREL.IFrameDialogControl', CALLAREL.DialogControl);

if (typeof (Sys) !== 'undefined') { Sys.Application.notifyScriptLoaded(); }
