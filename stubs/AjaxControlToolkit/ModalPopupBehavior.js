// Stands in for the AjaxControlToolkit library, which no registry here serves:
// the client side of ModalPopupExtender, written from its callers in this project.
Type.registerNamespace('AjaxControlToolkit');

AjaxControlToolkit.ModalPopupBehavior = function (element) {
    AjaxControlToolkit.ModalPopupBehavior.initializeBase(this, [element]);
    this._PopupControlID = null;
    this._OkControlID = null;
    this._CancelControlID = null;
    this._OnOkScript = null;
    this._OnCancelScript = null;
    this._BackgroundCssClass = null;
    this._X = -1;
    this._Y = -1;
    this._PopupDragHandleControlID = null;
    this._repositionMode = AjaxControlToolkit.ModalPopupRepositionMode.RepositionOnWindowResizeAndScroll;
    this._dynamicControlID = null;
    this._dynamicServicePath = null;
    this._dynamicServiceMethod = null;
    this._dynamicContextKey = null;
    this._popup = null;
    this._background = null;
    this._shown = false;
    this._dragStart = null;
    this._handlers = [];
};

AjaxControlToolkit.ModalPopupBehavior.prototype = {
    initialize: function () {
        AjaxControlToolkit.ModalPopupBehavior.callBaseMethod(this, 'initialize');
        this._popup = $get(this._PopupControlID);
        this._popup.style.display = 'none';
        this._background = document.createElement('div');
        this._background.className = this._BackgroundCssClass || '';
        this._background.style.cssText = 'display:none;position:fixed;left:0;top:0;width:100%;height:100%;z-index:10000';
        this._popup.parentNode.insertBefore(this._background, this._popup);

        // The target opens the popup, unless the popup is its own target.
        if (this.get_element() !== this._popup) {
            this._listen(this.get_element(), 'click', this.show, true);
        }
        this._listen(this._find(this._OkControlID), 'click', this._onOkClick, true);
        this._listen(this._find(this._CancelControlID), 'click', this._onCancelClick, true);
        this._listen(this._find(this._PopupDragHandleControlID), 'mousedown', this._onDragStart, true);
        this._listen(document, 'mousemove', this._onDrag, false);
        this._listen(document, 'mouseup', this._onDragEnd, false);
        this._listen(window, 'resize', this._onResize, false);
        this._listen(window, 'scroll', this._onScroll, false);
    },

    dispose: function () {
        for (var i = 0; i < this._handlers.length; i++) {
            $removeHandler(this._handlers[i][0], this._handlers[i][1], this._handlers[i][2]);
        }
        this._handlers = [];
        if (this._background && this._background.parentNode) {
            this._background.parentNode.removeChild(this._background);
        }
        AjaxControlToolkit.ModalPopupBehavior.callBaseMethod(this, 'dispose');
    },

    show: function () {
        this._raise('showing');
        this._background.style.display = 'block';
        this._popup.style.display = 'block';
        this._popup.style.position = 'fixed';
        this._popup.style.zIndex = 10001;
        this._layout();
        this._shown = true;
        if (this._dynamicServicePath && this._dynamicServiceMethod) {
            this._populate();
        }
        this._raise('shown');
    },

    hide: function () {
        this._raise('hiding');
        this._popup.style.display = 'none';
        this._background.style.display = 'none';
        this._shown = false;
        this._raise('hidden');
    },

    _populate: function () {
        var target = $get(this._dynamicControlID);
        Sys.Net.WebServiceProxy.invoke(this._dynamicServicePath, this._dynamicServiceMethod, false, this._getDynamicParams(),
            function (result) { target.innerHTML = result; },
            function (error) { target.innerHTML = error.get_message(); });
    },

    // The parameters the content service method is called with.
    _getDynamicParams: function () {
        return { contextKey: this._dynamicContextKey };
    },

    // At X and Y where they are set, else centred in the window.
    _layout: function () {
        var x = this._X >= 0 ? this._X : Math.max(0, (window.innerWidth - this._popup.offsetWidth) / 2);
        var y = this._Y >= 0 ? this._Y : Math.max(0, (window.innerHeight - this._popup.offsetHeight) / 2);
        this._popup.style.left = x + 'px';
        this._popup.style.top = y + 'px';
    },

    _onResize: function () {
        this._reposition(AjaxControlToolkit.ModalPopupRepositionMode.RepositionOnWindowResize);
    },

    _onScroll: function () {
        this._reposition(AjaxControlToolkit.ModalPopupRepositionMode.RepositionOnWindowScroll);
    },

    // Lays the shown popup out again when repositionMode asks for it on this kind of change.
    _reposition: function (mode) {
        if (this._shown && (this._repositionMode == mode || this._repositionMode == AjaxControlToolkit.ModalPopupRepositionMode.RepositionOnWindowResizeAndScroll)) {
            this._layout();
        }
    },

    _onOkClick: function () {
        this.hide();
        if (this._OnOkScript) {
            window.setTimeout(this._OnOkScript, 0);
        }
    },

    _onCancelClick: function () {
        this.hide();
        if (this._OnCancelScript) {
            window.setTimeout(this._OnCancelScript, 0);
        }
    },

    _onDragStart: function (e) {
        this._dragStart = { x: e.clientX - this._popup.offsetLeft, y: e.clientY - this._popup.offsetTop };
    },

    _onDrag: function (e) {
        if (this._dragStart) {
            this._popup.style.left = (e.clientX - this._dragStart.x) + 'px';
            this._popup.style.top = (e.clientY - this._dragStart.y) + 'px';
        }
    },

    _onDragEnd: function () {
        this._dragStart = null;
    },

    // Adds a handler that dispose removes; a cancelling handler stops the element's own action,
    // such as the submit of an image button.
    _listen: function (element, eventName, method, cancel) {
        if (!element) {
            return;
        }
        var handler = Function.createDelegate(this, function (e) {
            if (cancel) {
                e.preventDefault();
            }
            method.call(this, e);
        });
        $addHandler(element, eventName, handler);
        this._handlers.push([element, eventName, handler]);
    },

    _find: function (id) {
        return id ? $get(id) : null;
    },

    _raise: function (eventName) {
        var handler = this.get_events().getHandler(eventName);
        if (handler) {
            handler(this, Sys.EventArgs.Empty);
        }
    },

    add_showing: function (handler) { this.get_events().addHandler('showing', handler); },
    remove_showing: function (handler) { this.get_events().removeHandler('showing', handler); },
    add_shown: function (handler) { this.get_events().addHandler('shown', handler); },
    remove_shown: function (handler) { this.get_events().removeHandler('shown', handler); },
    add_hiding: function (handler) { this.get_events().addHandler('hiding', handler); },
    remove_hiding: function (handler) { this.get_events().removeHandler('hiding', handler); },
    add_hidden: function (handler) { this.get_events().addHandler('hidden', handler); },
    remove_hidden: function (handler) { this.get_events().removeHandler('hidden', handler); }
};

// A getter and a setter for each property that ModalPopupExtender and the dialogs send.
(function (properties) {
    for (var i = 0; i < properties.length; i++) {
        (function (name) {
            AjaxControlToolkit.ModalPopupBehavior.prototype['get_' + name] = function () { return this['_' + name]; };
            AjaxControlToolkit.ModalPopupBehavior.prototype['set_' + name] = function (value) { this['_' + name] = value; };
        })(properties[i]);
    }
})(['PopupControlID', 'OkControlID', 'CancelControlID', 'OnOkScript', 'OnCancelScript', 'BackgroundCssClass', 'X', 'Y',
    'PopupDragHandleControlID', 'repositionMode', 'dynamicControlID', 'dynamicServicePath', 'dynamicServiceMethod', 'dynamicContextKey']);

AjaxControlToolkit.ModalPopupBehavior.registerClass('AjaxControlToolkit.ModalPopupBehavior', Sys.UI.Behavior);

AjaxControlToolkit.ModalPopupRepositionMode = function () { };
AjaxControlToolkit.ModalPopupRepositionMode.prototype = {
    None: 0,
    RepositionOnWindowResize: 1,
    RepositionOnWindowScroll: 2,
    RepositionOnWindowResizeAndScroll: 3
};
AjaxControlToolkit.ModalPopupRepositionMode.registerEnum('AjaxControlToolkit.ModalPopupRepositionMode');

if (typeof (Sys) !== 'undefined') { Sys.Application.notifyScriptLoaded(); }
