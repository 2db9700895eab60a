// The client behaviour of MenuExtender: the target's nested lists are its drop-down menus.
Type.registerNamespace('CALLAREL');

CALLAREL.MenuBehavior = function (element) {
    CALLAREL.MenuBehavior.initializeBase(this, [element]);
    this._HideDelaySeconds = '1.2';
    this._MenuCssClass = 'menu';
    this._ItemCssClass = 'item';
    this._ItemHoverCssClass = 'item-hover';
    this._handlers = [];
};

CALLAREL.MenuBehavior.prototype = {
    initialize: function () {
        CALLAREL.MenuBehavior.callBaseMethod(this, 'initialize');
        var items = this.get_element().getElementsByTagName('li');
        for (var i = 0; i < items.length; i++) {
            var item = items[i];
            if (item.parentNode !== this.get_element()) {
                Sys.UI.DomElement.addCssClass(item, this._ItemCssClass);
                this._listen(item, 'mouseenter', this._hover(item, true));
                this._listen(item, 'mouseleave', this._hover(item, false));
            }
            var menu = this._getMenu(item);
            if (menu) {
                menu.style.display = 'none';
                Sys.UI.DomElement.addCssClass(menu, this._MenuCssClass);
                this._listen(item, 'mouseenter', this._open(menu));
                this._listen(item, 'mouseleave', this._close(menu));
            }
        }
    },

    dispose: function () {
        for (var i = 0; i < this._handlers.length; i++) {
            $removeHandler(this._handlers[i][0], this._handlers[i][1], this._handlers[i][2]);
        }
        this._handlers = [];
        CALLAREL.MenuBehavior.callBaseMethod(this, 'dispose');
    },

    // The list that an item holds, if any.
    _getMenu: function (item) {
        for (var child = item.firstChild; child; child = child.nextSibling) {
            if (child.tagName === 'UL' || child.tagName === 'OL') {
                return child;
            }
        }
        return null;
    },

    _hover: function (item, on) {
        var cssClass = this._ItemHoverCssClass;
        return function () {
            if (on) {
                Sys.UI.DomElement.addCssClass(item, cssClass);
            } else {
                Sys.UI.DomElement.removeCssClass(item, cssClass);
            }
        };
    },

    _open: function (menu) {
        return function () {
            window.clearTimeout(menu.hideTimer);
            menu.style.display = 'block';
        };
    },

    // The menu hides HideDelaySeconds after the pointer has left, unless it comes back first.
    _close: function (menu) {
        var delay = parseFloat(this._HideDelaySeconds) * 1000;
        return function () {
            window.clearTimeout(menu.hideTimer);
            menu.hideTimer = window.setTimeout(function () { menu.style.display = 'none'; }, delay);
        };
    },

    _listen: function (element, eventName, handler) {
        $addHandler(element, eventName, handler);
        this._handlers.push([element, eventName, handler]);
    },

    get_HideDelaySeconds: function () { return this._HideDelaySeconds; },
    set_HideDelaySeconds: function (value) { this._HideDelaySeconds = value; },
    get_MenuCssClass: function () { return this._MenuCssClass; },
    set_MenuCssClass: function (value) { this._MenuCssClass = value; },
    get_ItemCssClass: function () { return this._ItemCssClass; },
    set_ItemCssClass: function (value) { this._ItemCssClass = value; },
    get_ItemHoverCssClass: function () { return this._ItemHoverCssClass; },
    set_ItemHoverCssClass: function (value) { this._ItemHoverCssClass = value; }
};

CALLAREL.MenuBehavior.registerClass('CALLAREL.MenuBehavior', Sys.UI.Behavior);

if (typeof (Sys) !== 'undefined') { Sys.Application.notifyScriptLoaded(); }
