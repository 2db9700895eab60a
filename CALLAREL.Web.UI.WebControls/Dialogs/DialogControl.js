// The client control of Dialog: it drives a DialogBehavior made from the server's
// modalPopupProperties and keeps the dialog's client state in step with it.
Type.registerNamespace('CALLAREL');

CALLAREL.DialogControl = function (element) {
    CALLAREL.DialogControl.initializeBase(this, [element]);
    this._modalPopupProperties = null;
    this._passThruData = null;
    this._contentUrl = null;
    this._targetControlId = null;
    this._clientStateField = null;
    this._behavior = null;
    this._closeHandler = null;
    this._targetHandler = null;
};

CALLAREL.DialogControl.prototype = {
    initialize: function () {
        CALLAREL.DialogControl.callBaseMethod(this, 'initialize');
        this._behavior = $create(CALLAREL.DialogBehavior, this._modalPopupProperties, {
            showing: Function.createDelegate(this, function () { this._raise('showing'); }),
            shown: Function.createDelegate(this, function () { this._setClientState(true); this._raise('shown'); }),
            hiding: Function.createDelegate(this, function () { this._raise('hiding'); }),
            hidden: Function.createDelegate(this, function () { this._setClientState(false); this._raise('hidden'); })
        }, null, this.get_element());
        this._behavior.set_passThruData(this._passThruData);

        // The target control opens the dialog through show, so that subclasses see each opening.
        if (this._targetControlId) {
            this._targetHandler = Function.createDelegate(this, function (e) {
                e.preventDefault();
                this.show(null, null);
            });
            $addHandler($get(this._targetControlId), 'click', this._targetHandler);
        }

        // The footer's Close button cancels like the title bar's.
        var close = $get(this.get_id() + '_close');
        if (close) {
            this._closeHandler = Function.createDelegate(this._behavior, this._behavior._onCancelClick);
            $addHandler(close, 'click', this._closeHandler);
        }

        // A dialog shown on the server before a full postback shows once the page has loaded.
        if (this._getClientState().show) {
            var showOnLoad = Function.createDelegate(this, function () {
                Sys.Application.remove_load(showOnLoad);
                this.show(null, null);
            });
            Sys.Application.add_load(showOnLoad);
        }
    },

    dispose: function () {
        if (this._closeHandler) {
            $removeHandler($get(this.get_id() + '_close'), 'click', this._closeHandler);
            this._closeHandler = null;
        }
        if (this._targetHandler) {
            $removeHandler($get(this._targetControlId), 'click', this._targetHandler);
            this._targetHandler = null;
        }
        if (this._behavior) {
            this._behavior.dispose();
            this._behavior = null;
        }
        CALLAREL.DialogControl.callBaseMethod(this, 'dispose');
    },

    // Sets the caption and the body where they are not null, then shows the dialog.
    show: function (title, content) {
        if (title !== null && title !== undefined) {
            $get(this.get_id() + '_caption').innerHTML = title;
        }
        if (content !== null && content !== undefined) {
            $get(this.get_id() + '_content').innerHTML = content;
        }
        if (this._contentUrl) {
            this._loadContentUrl();
        }
        this._behavior.show();
    },

    hide: function () {
        this._behavior.hide();
    },

    _loadContentUrl: function () {
        var body = $get(this.get_id() + '_content');
        var request = new Sys.Net.WebRequest();
        request.set_url(this._contentUrl);
        request.set_httpVerb('GET');
        request.add_completed(function (executor) {
            if (executor.get_responseAvailable() && executor.get_statusCode() == 200) {
                body.innerHTML = executor.get_responseData();
            }
        });
        request.invoke();
    },

    _getClientState: function () {
        var field = $get(this._clientStateField);
        return field && field.value ? Sys.Serialization.JavaScriptSerializer.deserialize(field.value) : {};
    },

    // Written in the form that Dialog.LoadClientState reads.
    _setClientState: function (show) {
        var field = $get(this._clientStateField);
        if (field) {
            field.value = '{"show": ' + show + '}';
        }
    },

    _raise: function (eventName) {
        var handler = this.get_events().getHandler(eventName);
        if (handler) {
            handler(this, Sys.EventArgs.Empty);
        }
    },

    get_modalPopupProperties: function () { return this._modalPopupProperties; },
    set_modalPopupProperties: function (value) { this._modalPopupProperties = value; },
    get_passThruData: function () { return this._passThruData; },
    set_passThruData: function (value) { this._passThruData = value; },
    get_contentUrl: function () { return this._contentUrl; },
    set_contentUrl: function (value) { this._contentUrl = value; },
    get_targetControlId: function () { return this._targetControlId; },
    set_targetControlId: function (value) { this._targetControlId = value; },
    get_clientStateField: function () { return this._clientStateField; },
    set_clientStateField: function (value) { this._clientStateField = value; },

    add_showing: function (handler) { this.get_events().addHandler('showing', handler); },
    remove_showing: function (handler) { this.get_events().removeHandler('showing', handler); },
    add_shown: function (handler) { this.get_events().addHandler('shown', handler); },
    remove_shown: function (handler) { this.get_events().removeHandler('shown', handler); },
    add_hiding: function (handler) { this.get_events().addHandler('hiding', handler); },
    remove_hiding: function (handler) { this.get_events().removeHandler('hiding', handler); },
    add_hidden: function (handler) { this.get_events().addHandler('hidden', handler); },
    remove_hidden: function (handler) { this.get_events().removeHandler('hidden', handler); }
};

CALLAREL.DialogControl.registerClass('CALLAREL.DialogControl', Sys.UI.Control);

if (typeof (Sys) !== 'undefined') { Sys.Application.notifyScriptLoaded(); }
