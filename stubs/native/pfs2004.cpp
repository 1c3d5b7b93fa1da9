// Stand-in for the native PFS library "pfs2004" (bound by PFSDllWrapper in part 012).
// It holds PFS trees in memory, reads and writes them as PFS text files, answers the queries,
// applies the edits, builds trees through the builder calls and tokenizes files for the token
// reader. Only the entry points that the managed code calls are exported.
//
// Text form:
//   [Name]                    opens a section (a top level section is a target)
//      keyword = v1, v2, ...  a keyword with its parameters
//   EndSect  // Name          closes the innermost open section
// Parameters: integers (1), reals (1.5, 2.0, 1e-3, nan, inf), true/false, 'string' (a quote
// inside is doubled: 'it''s'), |filename|, a CLOB {item, item, ...}, and an empty slot
// between commas for an undefined parameter. "//" starts a comment outside quotes and bars.

#include <algorithm>
#include <cctype>
#include <charconv>
#include <climits>
#include <cmath>
#include <cstdio>
#include <cstdlib>
#include <cstring>
#include <fstream>
#include <mutex>
#include <sstream>
#include <string>
#include <unordered_set>
#include <vector>
#include <strings.h>
#include <unistd.h>

#define EXPORT extern "C" __attribute__((visibility("default")))

namespace {

// Error codes, as in PFSErrorCode.
enum {
    ERR_NONE = 0, ERR_FILE_OPEN = 1001, ERR_PARSE = 1003, ERR_HANDLE = 1005, ERR_NODE = 1006,
    ERR_NAMENODE = 1007, ERR_KEYWORD = 1008, ERR_SECTION = 1009, ERR_INVALIDINDEX = 1010,
    ERR_PARAMETER = 1012, ERR_INVALIDPARAMETERTYPE = 1014, ERR_CLOB = 1015,
    ERR_PFSDATAADD = 2000, ERR_CLOBDATAADD = 2001, ERR_CLOBDATAGET = 2002
};

// Token and syntax class numbers, as in PFSToken.
enum {
    TK_EOF = 0, TK_SECTION = 100, TK_ENDSECTION = 101, TK_KEYWORD = 200, TK_UNDEFINED = 1000,
    TK_TRUE = 1010, TK_FALSE = 1011, TK_INT = 1020, TK_REAL = 1021, TK_STRING = 1030,
    TK_CLOB = 1100, TK_FILENAME = 1200
};

enum ObjType { OBJ_TREE = 1, OBJ_NODE = 2, OBJ_TOKENREADER = 3 };
enum NodeKind { N_ROOT, N_SECTION, N_KEYWORD, N_PARAM };
enum ParType { P_UNDEFINED, P_INT, P_REAL, P_BOOL, P_STRING, P_FILENAME, P_CLOB };

std::recursive_mutex g_mutex;
std::unordered_set<const void*> g_live;   // every object handed out and still alive
thread_local int g_error = ERR_NONE;     // the global error code of the last call

struct Obj {
    int objType;
    explicit Obj(int t) : objType(t) { g_live.insert(this); }
    virtual ~Obj() { g_live.erase(this); }
};

struct Tree;

struct Node : Obj {
    int kind;
    std::string name;
    Node* parent = nullptr;
    std::vector<Node*> kids;   // sections and keywords, parameters of a keyword, items of a CLOB
    Tree* tree = nullptr;      // set on the root only
    int instance = 0;
    // parameter data
    int ptype = P_UNDEFINED;
    int ival = 0;
    double dval = 0;
    bool single = false;       // real added as float: written with float precision
    bool bval = false;
    std::string sval;
    size_t clobPos = 0;        // read position of a CLOB
    std::string clobErr;
    std::string scratch;       // text handed out for computed strings

    explicit Node(int k) : Obj(OBJ_NODE), kind(k) {}
    ~Node() override { for (Node* n : kids) delete n; }
};

struct Tree : Obj {
    Node* root;
    std::vector<Node*> stack;  // builder: open sections
    Node* keyword = nullptr;   // builder: current keyword
    Node* clob = nullptr;      // builder: current CLOB
    std::string dataErr, clobErr;
    std::string anchor;        // file the tree was loaded from
    std::string resultRoot;
    std::string scratch;
    int nextInstance = 1;
    Tree() : Obj(OBJ_TREE), root(new Node(N_ROOT)) { root->tree = this; }
    ~Tree() override { delete root; }
};

struct Lock {
    std::lock_guard<std::recursive_mutex> g;
    Lock() : g(g_mutex) {}
};
// Every call except the error queries starts with a clean global error.
struct Api : Lock {
    Api() { g_error = ERR_NONE; }
};

template <class T> T* live(const void* p, int type) {
    if (!p || !g_live.count(p)) return nullptr;
    Obj* o = (Obj*)p;
    return o->objType == type ? static_cast<T*>(o) : nullptr;
}

// A tree handle stands for its root wherever a node is expected.
Node* asNode(const void* p) {
    if (Tree* t = live<Tree>(p, OBJ_TREE)) return t->root;
    Node* n = live<Node>(p, OBJ_NODE);
    if (!n) g_error = ERR_HANDLE;
    return n;
}

Tree* treeOf(Node* n) {
    while (n && n->parent) n = n->parent;
    return n ? n->tree : nullptr;
}

Tree* asTree(const void* p) {
    if (Tree* t = live<Tree>(p, OBJ_TREE)) return t;
    if (Node* n = live<Node>(p, OBJ_NODE)) return treeOf(n);
    g_error = ERR_HANDLE;
    return nullptr;
}

bool isSectionLike(Node* n) { return n && (n->kind == N_ROOT || n->kind == N_SECTION); }

bool sameName(const std::string& a, const char* b) {
    if (!b || a.size() != strlen(b)) return false;
    for (size_t i = 0; i < a.size(); i++)
        if (tolower((unsigned char)a[i]) != tolower((unsigned char)b[i])) return false;
    return true;
}

Node* newNode(Node* parent, int kind) {
    Node* n = new Node(kind);
    n->parent = parent;
    Tree* t = treeOf(parent);
    if (t) n->instance = t->nextInstance++;
    return n;
}

// The childNo-th (1-based) child of the given kind, optionally with the given name.
Node* childOf(Node* n, int kind, const char* name, int no) {
    if (!n || no < 1) return nullptr;
    for (Node* c : n->kids)
        if (c->kind == kind && (!name || sameName(c->name, name)) && --no == 0) return c;
    return nullptr;
}

int countOf(Node* n, int kind) {
    int k = 0;
    if (n) for (Node* c : n->kids) k += c->kind == kind;
    return k;
}

void removeChild(Node* c) {
    auto& v = c->parent->kids;
    v.erase(std::find(v.begin(), v.end(), c));
    delete c;
}

// Inserts a new child of the given kind so that it becomes number pos among its kind.
Node* insertChild(Node* n, int kind, int pos) {
    int count = countOf(n, kind);
    if (pos < 1 || pos > count + 1) { g_error = ERR_INVALIDINDEX; return nullptr; }
    Node* c = newNode(n, kind);
    size_t at;
    if (pos <= count) {
        at = std::find(n->kids.begin(), n->kids.end(), childOf(n, kind, nullptr, pos)) - n->kids.begin();
    } else if (count > 0) {
        at = std::find(n->kids.begin(), n->kids.end(), childOf(n, kind, nullptr, count)) - n->kids.begin() + 1;
    } else if (kind == N_KEYWORD) {
        at = 0;   // the first keyword goes before the subsections
    } else {
        at = n->kids.size();
    }
    n->kids.insert(n->kids.begin() + at, c);
    return c;
}

// ---- number text ----------------------------------------------------------------------------

std::string fmtInt(int v) { return std::to_string(v); }

std::string fmtReal(double v, bool single) {
    if (std::isnan(v)) return "nan";
    if (std::isinf(v)) return v < 0 ? "-inf" : "inf";
    char buf[64];
    auto r = single ? std::to_chars(buf, buf + sizeof buf, (float)v) : std::to_chars(buf, buf + sizeof buf, v);
    std::string s(buf, r.ptr);
    if (s.find_first_of(".e") == std::string::npos) s += ".0";
    return s;
}

bool parseInt(const std::string& s, int& v) {
    const char* b = s.c_str();
    const char* e = b + s.size();
    if (b < e && *b == '+') b++;
    long long x;
    auto r = std::from_chars(b, e, x);
    if (r.ec != std::errc() || r.ptr != e || x < INT_MIN || x > INT_MAX) return false;
    v = (int)x;
    return true;
}

bool parseReal(const std::string& s, double& v) {
    const char* b = s.c_str();
    const char* e = b + s.size();
    if (b < e && *b == '+') b++;
    auto r = std::from_chars(b, e, v);
    return r.ec == std::errc() && r.ptr == e && b < e;
}

// ---- lexer ----------------------------------------------------------------------------------

struct Tok {
    int type = TK_EOF;
    std::string text;
    std::vector<Tok> items;   // CLOB items
};

std::string trim(const std::string& s) {
    size_t b = s.find_first_not_of(" \t"), e = s.find_last_not_of(" \t");
    return b == std::string::npos ? std::string() : s.substr(b, e - b + 1);
}

// Reads a PFS text file line by line into tokens.
class Lexer {
    std::vector<std::string> lines;
    size_t next = 0;
    std::vector<Tok> queue;
    size_t qpos = 0;
    std::vector<std::string> open;

    bool fail(const std::string& msg, size_t col) {
        error = msg;
        errRow = (unsigned)next;   // next was already moved past the failing line
        errCol = (unsigned)col + 1;
        return false;
    }
    static bool commentAt(const std::string& l, size_t p) { return l.compare(p, 2, "//") == 0; }
    static void skipWs(const std::string& l, size_t& p) { while (p < l.size() && (l[p] == ' ' || l[p] == '\t')) p++; }
    static bool restBlank(const std::string& l, size_t p) { skipWs(l, p); return p >= l.size() || commentAt(l, p); }

    bool value(const std::string& l, size_t& p, bool inClob, Tok& t) {
        skipWs(l, p);
        size_t start = p;
        if (p < l.size() && l[p] == '\'') {
            t.type = TK_STRING;
            for (p++;; p++) {
                if (p >= l.size()) return fail("Unterminated string", start);
                if (l[p] == '\'') {
                    if (p + 1 < l.size() && l[p + 1] == '\'') { t.text += '\''; p++; }
                    else { p++; break; }
                } else t.text += l[p];
            }
        } else if (p < l.size() && l[p] == '|') {
            size_t e = l.find('|', p + 1);
            if (e == std::string::npos) return fail("Unterminated file name", start);
            t.type = TK_FILENAME;
            t.text = l.substr(p + 1, e - p - 1);
            p = e + 1;
        } else if (p < l.size() && l[p] == '{') {
            if (inClob) return fail("A CLOB cannot hold a CLOB", start);
            t.type = TK_CLOB;
            p++;
            if (!list(l, p, true, t.items)) return false;
            t.text = trim(l.substr(start + 1, p - start - 2));
        } else {
            while (p < l.size() && l[p] != ',' && !(inClob && l[p] == '}') && !commentAt(l, p)) p++;
            std::string w = trim(l.substr(start, p - start));
            std::string lw = w;
            for (char& c : lw) c = (char)tolower((unsigned char)c);
            int iv;
            double dv;
            if (w.empty()) t.type = TK_UNDEFINED;
            else if (lw == "true") t.type = TK_TRUE;
            else if (lw == "false") t.type = TK_FALSE;
            else if (parseInt(w, iv)) t.type = TK_INT;
            else if (parseReal(w, dv)) t.type = TK_REAL;
            else return fail("Invalid value '" + w + "'", start);
            t.text = w;
        }
        return true;
    }

    // Comma separated values up to the end of the line, or up to '}' in a CLOB.
    bool list(const std::string& l, size_t& p, bool inClob, std::vector<Tok>& out) {
        skipWs(l, p);
        if (inClob && p < l.size() && l[p] == '}') { p++; return true; }
        if (!inClob && (p >= l.size() || commentAt(l, p))) return true;
        for (;;) {
            Tok t;
            if (!value(l, p, inClob, t)) return false;
            out.push_back(t);
            skipWs(l, p);
            if (p >= l.size() || commentAt(l, p)) {
                if (inClob) return fail("Missing '}'", p);
                return true;
            }
            if (l[p] == ',') { p++; continue; }
            if (inClob && l[p] == '}') { p++; return true; }
            return fail("Expected ','", p);
        }
    }

    bool line(const std::string& l) {
        size_t p = 0;
        skipWs(l, p);
        if (p >= l.size() || commentAt(l, p)) return true;
        if (l[p] == '[') {
            size_t e = l.find(']', p);
            if (e == std::string::npos) return fail("Missing ']'", p);
            std::string name = trim(l.substr(p + 1, e - p - 1));
            if (name.empty()) return fail("Missing section name", p);
            if (!restBlank(l, e + 1)) return fail("Unexpected text after section name", e + 1);
            open.push_back(name);
            queue.push_back(Tok{TK_SECTION, name, {}});
            return true;
        }
        if (strncasecmp(l.c_str() + p, "EndSect", 7) == 0 &&
            (p + 7 >= l.size() || l[p + 7] == ' ' || l[p + 7] == '\t' || l[p + 7] == '/')) {
            if (open.empty()) return fail("EndSect without an open section", p);
            if (!restBlank(l, p + 7)) return fail("Unexpected text after EndSect", p + 7);
            queue.push_back(Tok{TK_ENDSECTION, open.back(), {}});
            open.pop_back();
            return true;
        }
        size_t eq = l.find('=', p);
        if (eq == std::string::npos) return fail("Expected 'keyword = values'", p);
        std::string name = trim(l.substr(p, eq - p));
        if (name.empty() || name.find_first_of(" \t'|{}[]") != std::string::npos) return fail("Invalid keyword name", p);
        if (open.empty()) return fail("Keyword '" + name + "' outside of a section", p);
        queue.push_back(Tok{TK_KEYWORD, name, {}});
        size_t v = eq + 1;
        std::vector<Tok> vals;
        if (!list(l, v, false, vals)) return false;
        queue.insert(queue.end(), vals.begin(), vals.end());
        return true;
    }

public:
    std::string error;
    unsigned errRow = 0, errCol = 0;

    bool load(const char* path) {
        std::ifstream f(path ? path : "", std::ios::binary);
        if (!f) return false;
        std::string l;
        while (std::getline(f, l)) {
            if (!l.empty() && l.back() == '\r') l.pop_back();
            lines.push_back(l);
        }
        return true;
    }

    // 1: a token, 0: end of file, -1: syntax error (see error, errRow, errCol).
    int nextToken(Tok& t) {
        if (!error.empty()) return -1;
        while (qpos >= queue.size()) {
            queue.clear();
            qpos = 0;
            if (next >= lines.size()) {
                if (!open.empty()) {
                    error = "Missing EndSect for section '" + open.back() + "'";
                    errRow = (unsigned)lines.size();
                    errCol = 1;
                    return -1;
                }
                return 0;
            }
            if (!line(lines[next++])) { queue.clear(); return -1; }
        }
        t = queue[qpos++];
        return 1;
    }
};

// ---- tree from tokens, tree to text ---------------------------------------------------------

void setParam(Node* p, const Tok& t) {
    switch (t.type) {
    case TK_INT: p->ptype = P_INT; parseInt(t.text, p->ival); break;
    case TK_REAL: p->ptype = P_REAL; parseReal(t.text, p->dval); break;
    case TK_TRUE: case TK_FALSE: p->ptype = P_BOOL; p->bval = t.type == TK_TRUE; break;
    case TK_STRING: p->ptype = P_STRING; p->sval = t.text; break;
    case TK_FILENAME: p->ptype = P_FILENAME; p->sval = t.text; break;
    case TK_CLOB:
        p->ptype = P_CLOB;
        for (const Tok& i : t.items) {
            Node* item = newNode(p, N_PARAM);
            setParam(item, i);
            p->kids.push_back(item);
        }
        break;
    default: p->ptype = P_UNDEFINED;
    }
}

bool parseInto(Lexer& lx, Tree* tree) {
    Node* cur = tree->root;
    Node* kw = nullptr;
    Tok t;
    int r;
    while ((r = lx.nextToken(t)) == 1) {
        if (t.type == TK_SECTION) {
            Node* s = newNode(cur, N_SECTION);
            s->name = t.text;
            cur->kids.push_back(s);
            cur = s;
            kw = nullptr;
        } else if (t.type == TK_ENDSECTION) {
            cur = cur->parent;
            kw = nullptr;
        } else if (t.type == TK_KEYWORD) {
            kw = newNode(cur, N_KEYWORD);
            kw->name = t.text;
            cur->kids.push_back(kw);
        } else {
            Node* p = newNode(kw, N_PARAM);
            setParam(p, t);
            kw->kids.push_back(p);
        }
    }
    return r == 0;
}

std::string paramText(const Node* p) {
    switch (p->ptype) {
    case P_INT: return fmtInt(p->ival);
    case P_REAL: return fmtReal(p->dval, p->single);
    case P_BOOL: return p->bval ? "true" : "false";
    case P_STRING: {
        std::string s = "'";
        for (char c : p->sval) { s += c; if (c == '\'') s += c; }
        return s + "'";
    }
    case P_FILENAME: return "|" + p->sval + "|";
    case P_CLOB: {
        std::string s = "{";
        for (size_t i = 0; i < p->kids.size(); i++) s += (i ? ", " : "") + paramText(p->kids[i]);
        return s + "}";
    }
    default: return "";
    }
}

void writeSection(std::ostream& o, const Node* s, int level) {
    std::string ind(3 * level, ' ');
    o << ind << "[" << s->name << "]\n";
    for (const Node* c : s->kids) {
        if (c->kind == N_SECTION) { writeSection(o, c, level + 1); continue; }
        o << ind << "   " << c->name << " =";
        for (size_t i = 0; i < c->kids.size(); i++) o << (i ? ", " : " ") << paramText(c->kids[i]);
        o << "\n";
    }
    o << ind << "EndSect  // " << s->name << "\n\n";
}

// ---- parameter values -----------------------------------------------------------------------

Node* asParam(const void* p) {
    Node* n = asNode(p);
    if (n && n->kind != N_PARAM) { g_error = ERR_PARAMETER; return nullptr; }
    return n;
}

bool isAbsolute(const std::string& s) {
    return !s.empty() && (s[0] == '/' || s[0] == '\\' || (s.size() > 1 && s[1] == ':'));
}

std::string slashes(std::string s) {
    std::replace(s.begin(), s.end(), '\\', '/');
    return s;
}

std::string dirOf(const std::string& file) {
    std::string f = slashes(file);
    size_t e = f.rfind('/');
    return e == std::string::npos ? std::string() : f.substr(0, e);
}

std::string join(const std::string& dir, const std::string& name) {
    if (dir.empty() || isAbsolute(name)) return slashes(name);
    return slashes(dir) + (dir.back() == '/' || dir.back() == '\\' ? "" : "/") + slashes(name);
}

const char* handOut(Node* n, const std::string& s) {
    n->scratch = s;
    return n->scratch.c_str();
}

void copyOut(char* buf, const std::string& s) {
    if (!buf) return;
    size_t n = std::min(s.size(), (size_t)1049);   // the managed buffers hold 1050 characters
    memcpy(buf, s.data(), n);
    buf[n] = 0;
}

// The target a node belongs to (its top level section).
Node* targetOf(Node* n) {
    while (n && n->parent && n->parent->kind != N_ROOT) n = n->parent;
    return n && n->kind == N_SECTION ? n : nullptr;
}

// The custom result folder is given by the target's keywords UseCustomResultFolder and
// CustomResultFolder.
std::string customFolder(Node* n, bool& use) {
    use = false;
    Node* t = targetOf(n);
    Node* u = childOf(t, N_KEYWORD, "UseCustomResultFolder", 1);
    Node* f = childOf(t, N_KEYWORD, "CustomResultFolder", 1);
    if (u && !u->kids.empty())
        use = u->kids[0]->ptype == P_BOOL ? u->kids[0]->bval : u->kids[0]->ptype == P_INT && u->kids[0]->ival != 0;
    if (f && !f->kids.empty() && (f->kids[0]->ptype == P_STRING || f->kids[0]->ptype == P_FILENAME))
        return slashes(f->kids[0]->sval);
    return std::string();
}

// The project result root: the one set on the tree, else the folder of the loaded file.
std::string projectRoot(Tree* t) {
    if (!t) return std::string();
    return !t->resultRoot.empty() ? slashes(t->resultRoot) : dirOf(t->anchor);
}

std::string resultFolder(Node* n) {
    bool use;
    std::string custom = customFolder(n, use);
    std::string folder = use && !custom.empty() ? custom : projectRoot(treeOf(n));
    if (folder.empty()) {
        char cwd[1024];
        folder = getcwd(cwd, sizeof cwd) ? cwd : ".";
    }
    return folder;
}

// ---- builder --------------------------------------------------------------------------------

// Drops builder positions whose nodes were deleted by edits.
void sane(Tree* t) {
    while (!t->stack.empty() && !g_live.count(t->stack.back())) t->stack.pop_back();
    if (t->keyword && !g_live.count(t->keyword)) t->keyword = nullptr;
    if (t->clob && !g_live.count(t->clob)) t->clob = nullptr;
}

int dataError(Tree* t, int code, const std::string& msg) {
    t->dataErr = msg;
    g_error = code;
    return code;
}

int addSection(void* h, const char* name, bool target) {
    Api a;
    Tree* t = live<Tree>(h, OBJ_TREE);
    if (!t) return g_error = ERR_HANDLE;
    sane(t);
    if (!name || !*name) return dataError(t, ERR_NAMENODE, "Empty section name");
    if (target) t->stack.clear();
    Node* parent = t->stack.empty() ? t->root : t->stack.back();
    Node* s = newNode(parent, N_SECTION);
    s->name = name;
    parent->kids.push_back(s);
    t->stack.push_back(s);
    t->keyword = t->clob = nullptr;
    return ERR_NONE;
}

int endSection(void* h) {
    Api a;
    Tree* t = live<Tree>(h, OBJ_TREE);
    if (!t) return g_error = ERR_HANDLE;
    sane(t);
    if (t->stack.empty()) return dataError(t, ERR_SECTION, "EndSection without an open section");
    t->stack.pop_back();
    t->keyword = t->clob = nullptr;
    return ERR_NONE;
}

int addKeyword(void* h, const char* name) {
    Api a;
    Tree* t = live<Tree>(h, OBJ_TREE);
    if (!t) return g_error = ERR_HANDLE;
    sane(t);
    if (!name || !*name) return dataError(t, ERR_NAMENODE, "Empty keyword name");
    if (t->stack.empty()) return dataError(t, ERR_SECTION, std::string("Keyword '") + name + "' added outside of a section");
    Node* k = newNode(t->stack.back(), N_KEYWORD);
    k->name = name;
    t->stack.back()->kids.push_back(k);
    t->keyword = k;
    t->clob = nullptr;
    return ERR_NONE;
}

// Appends a parameter to the current keyword; fill sets its value.
template <class F> int addParam(void* h, F fill) {
    Api a;
    Tree* t = live<Tree>(h, OBJ_TREE);
    if (!t) return g_error = ERR_HANDLE;
    sane(t);
    if (!t->keyword) return dataError(t, ERR_KEYWORD, "Parameter added without a keyword");
    Node* p = newNode(t->keyword, N_PARAM);
    int err = fill(p);
    if (err) { delete p; return dataError(t, err, "Invalid parameter value"); }
    t->keyword->kids.push_back(p);
    if (p->ptype == P_CLOB) t->clob = p;
    return ERR_NONE;
}

// Appends an item to the current CLOB.
template <class F> int addClobItem(void* h, F fill) {
    Api a;
    Tree* t = live<Tree>(h, OBJ_TREE);
    if (!t) return g_error = ERR_HANDLE;
    sane(t);
    if (!t->clob) return dataError(t, ERR_PFSDATAADD, "CLOB item added without a CLOB");
    Node* p = newNode(t->clob, N_PARAM);
    if (fill(p)) {
        delete p;
        t->clobErr = "Invalid CLOB item";
        g_error = ERR_CLOBDATAADD;
        return ERR_CLOBDATAADD;
    }
    t->clob->kids.push_back(p);
    return ERR_NONE;
}

auto fInt(int v) { return [v](Node* p) { p->ptype = P_INT; p->ival = v; return 0; }; }
auto fReal(double v, bool single) { return [v, single](Node* p) { p->ptype = P_REAL; p->dval = v; p->single = single; return 0; }; }
auto fBool(int v) { return [v](Node* p) { p->ptype = P_BOOL; p->bval = v != 0; return 0; }; }
auto fText(const char* v, int type) {
    return [v, type](Node* p) {
        if (!v) return (int)ERR_INVALIDPARAMETERTYPE;
        if (strpbrk(v, "\r\n") || (type == P_FILENAME && strchr(v, '|'))) return (int)ERR_INVALIDPARAMETERTYPE;
        p->ptype = type;
        p->sval = v;
        return 0;
    };
}

// ---- CLOB reading ---------------------------------------------------------------------------

Node* asClob(const void* p) {
    Node* n = live<Node>(p, OBJ_NODE);
    return n && n->kind == N_PARAM && n->ptype == P_CLOB ? n : nullptr;
}

// Takes the next item of a CLOB when its type is accepted.
int clobTake(void* node, std::initializer_list<int> types, Node*& item) {
    Api a;
    Node* c = asClob(node);
    if (!c) return g_error = ERR_CLOB;
    if (c->clobPos >= c->kids.size()) { c->clobErr = "End of CLOB reached"; return g_error = ERR_CLOBDATAGET; }
    item = c->kids[c->clobPos];
    if (std::find(types.begin(), types.end(), item->ptype) == types.end()) {
        c->clobErr = "CLOB item " + std::to_string(c->clobPos + 1) + " has another type";
        return g_error = ERR_CLOBDATAGET;
    }
    c->clobPos++;
    return ERR_NONE;
}

double realOf(const Node* p) { return p->ptype == P_INT ? p->ival : p->dval; }

// ---- token reader ---------------------------------------------------------------------------

struct TokenReader : Obj {
    Lexer lexer;
    Tok tok;
    TokenReader() : Obj(OBJ_TOKENREADER) {}
};

} // namespace

// ==== file and tree ==========================================================================

EXPORT void* pfsLoadFile(const char* fileName, int quiet) {
    Api a;
    Lexer lx;
    if (!quiet) { printf("Loading file %s\n", fileName ? fileName : ""); fflush(stdout); }
    if (!lx.load(fileName)) { g_error = ERR_FILE_OPEN; return nullptr; }
    Tree* t = new Tree();
    t->anchor = fileName;
    if (!parseInto(lx, t)) {
        if (!quiet) fprintf(stderr, "%s(%u,%u): %s\n", fileName, lx.errRow, lx.errCol, lx.error.c_str());
        delete t;
        g_error = ERR_PARSE;
        return nullptr;
    }
    return t;
}

EXPORT void* pfsCreate() {
    Api a;
    return new Tree();
}

EXPORT void pfsWrite(void* handle, const char* fileName) {
    Api a;
    Node* n = asNode(handle);
    if (!n) return;
    std::ofstream o(fileName ? fileName : "", std::ios::binary);
    if (!o) { g_error = ERR_FILE_OPEN; return; }
    if (n->kind == N_ROOT) {
        for (const Node* c : n->kids) if (c->kind == N_SECTION) writeSection(o, c, 0);
    } else if (n->kind == N_SECTION) {
        writeSection(o, n, 0);
    }
    if (!o) g_error = ERR_FILE_OPEN;
}

EXPORT void pfsClose(void** handle) {
    Api a;
    Tree* t = handle ? live<Tree>(*handle, OBJ_TREE) : nullptr;
    if (!t) { g_error = ERR_HANDLE; return; }
    delete t;
    *handle = nullptr;
}

EXPORT int pfsGetErrorGlb() {
    Lock l;
    int e = g_error;
    g_error = ERR_NONE;
    return e;
}

EXPORT void* pfsGetRoot(void* handle) {
    Api a;
    Tree* t = live<Tree>(handle, OBJ_TREE);
    if (!t) { g_error = ERR_HANDLE; return nullptr; }
    return t->root;
}

// ==== queries ================================================================================

EXPORT int pfsGetNoTargets(void* handle) {
    Api a;
    return countOf(asNode(handle), N_SECTION);
}

EXPORT void* pfsTargetByNum(void* handle, int no) {
    Api a;
    return childOf(asNode(handle), N_SECTION, nullptr, no);
}

EXPORT void* pfsTargetByNameNum(void* handle, const char* name, int no) {
    Api a;
    return name ? childOf(asNode(handle), N_SECTION, name, no) : nullptr;
}

EXPORT int pfsGetNoSections(void* node) {
    Api a;
    return countOf(asNode(node), N_SECTION);
}

EXPORT void* pfsSectionByNum(void* node, int no) {
    Api a;
    return childOf(asNode(node), N_SECTION, nullptr, no);
}

EXPORT void* pfsSectionByNameNum(void* node, const char* name, int no) {
    Api a;
    return name ? childOf(asNode(node), N_SECTION, name, no) : nullptr;
}

// Follows a path of section names separated by '/', from a tree (first name: the target) or a
// section.
EXPORT void* pfsFindSectionByHandle(void* node, const char* path) {
    Api a;
    Node* n = asNode(node);
    if (!n || !path) return nullptr;
    std::string part;
    std::stringstream ss(slashes(path));
    while (n && std::getline(ss, part, '/'))
        if (!trim(part).empty()) n = childOf(n, N_SECTION, trim(part).c_str(), 1);
    return n;
}

EXPORT int pfsGetNoKeywords(void* node) {
    Api a;
    return countOf(asNode(node), N_KEYWORD);
}

EXPORT void* pfsKeywordByNum(void* node, int no) {
    Api a;
    return childOf(asNode(node), N_KEYWORD, nullptr, no);
}

EXPORT void* pfsKeywordByNameNum(void* node, const char* name, int no) {
    Api a;
    return name ? childOf(asNode(node), N_KEYWORD, name, no) : nullptr;
}

EXPORT int pfsGetNoParams(void* node) {
    Api a;
    Node* n = asNode(node);
    if (n && n->kind != N_KEYWORD) { g_error = ERR_NODE; return 0; }
    return countOf(n, N_PARAM);
}

EXPORT void* pfsParamByNum(void* node, int no) {
    Api a;
    Node* n = asNode(node);
    if (n && n->kind != N_KEYWORD) { g_error = ERR_NODE; return nullptr; }
    return childOf(n, N_PARAM, nullptr, no);
}

EXPORT const char* pfsGetName(void* node) {
    Api a;
    Node* n = asNode(node);
    return n && n->kind != N_PARAM ? n->name.c_str() : nullptr;
}

EXPORT int pfsGetInstanceNo(void* node) {
    Api a;
    Node* n = asNode(node);
    return n ? n->instance : 0;
}

EXPORT int pfsGetSyntaxClass(void* node) {
    Api a;
    Node* n = asNode(node);
    if (!n) return 0;
    if (n->kind == N_SECTION) return TK_SECTION;
    if (n->kind == N_KEYWORD) return TK_KEYWORD;
    if (n->kind != N_PARAM) return 0;
    static const int cls[] = {TK_UNDEFINED, TK_INT, TK_REAL, TK_TRUE, TK_STRING, TK_FILENAME, TK_CLOB};
    return n->ptype == P_BOOL && !n->bval ? TK_FALSE : cls[n->ptype];
}

#define PARAM_IS(fn, cond) \
    EXPORT int fn(void* node) { Api a; Node* p = asParam(node); return p && (cond); }
PARAM_IS(pfsIsInt, p->ptype == P_INT)
PARAM_IS(pfsIsFloat, p->ptype == P_REAL)
PARAM_IS(pfsIsDouble, p->ptype == P_REAL)
PARAM_IS(pfsIsBool, p->ptype == P_BOOL)
PARAM_IS(pfsIsString, p->ptype == P_STRING)
PARAM_IS(pfsIsFilename, p->ptype == P_FILENAME)
PARAM_IS(pfsIsClob, p->ptype == P_CLOB)
PARAM_IS(pfsIsUndefinedPar, p->ptype == P_UNDEFINED)

EXPORT int pfsGetInt(void* node) {
    Api a;
    Node* p = asParam(node);
    if (!p) return 0;
    if (p->ptype == P_INT) return p->ival;
    if (p->ptype == P_REAL) return (int)p->dval;
    if (p->ptype == P_BOOL) return p->bval;
    g_error = ERR_INVALIDPARAMETERTYPE;
    return 0;
}

EXPORT double pfsGetDouble(void* node) {
    Api a;
    Node* p = asParam(node);
    if (!p) return 0;
    if (p->ptype == P_INT || p->ptype == P_REAL) return realOf(p);
    g_error = ERR_INVALIDPARAMETERTYPE;
    return 0;
}

EXPORT float pfsGetFloat(void* node) {
    return (float)pfsGetDouble(node);
}

EXPORT int pfsGetBool(void* node) {
    Api a;
    Node* p = asParam(node);
    if (!p) return 0;
    if (p->ptype == P_BOOL) return p->bval;
    if (p->ptype == P_INT) return p->ival != 0;
    g_error = ERR_INVALIDPARAMETERTYPE;
    return 0;
}

// The text of a string or file name; other parameters give their text as in the file.
EXPORT const char* pfsGetString(void* node) {
    Api a;
    Node* p = asParam(node);
    if (!p) return nullptr;
    if (p->ptype == P_STRING || p->ptype == P_FILENAME) return p->sval.c_str();
    if (p->ptype == P_CLOB) {
        std::string s = paramText(p);
        return handOut(p, s.substr(1, s.size() - 2));
    }
    return handOut(p, paramText(p));
}

// A file name as written.
EXPORT const char* pfsGetFilenameString(void* node) {
    Api a;
    Node* p = asParam(node);
    if (!p) return nullptr;
    if (p->ptype != P_FILENAME) { g_error = ERR_INVALIDPARAMETERTYPE; return nullptr; }
    return p->sval.c_str();
}

// A file name resolved against the folder of the PFS file it was read from.
EXPORT const char* pfsGetFilename(void* node) {
    Api a;
    Node* p = asParam(node);
    if (!p) return nullptr;
    if (p->ptype != P_FILENAME) { g_error = ERR_INVALIDPARAMETERTYPE; return nullptr; }
    if (p->sval.empty()) return p->sval.c_str();
    Tree* t = treeOf(p);
    return handOut(p, join(t ? dirOf(t->anchor) : std::string(), p->sval));
}

// A string or file name resolved against the result folder.
EXPORT void pfsGetResultFilenamePath(void* node, char* buf) {
    Api a;
    Node* p = asParam(node);
    copyOut(buf, "");
    if (!p) return;
    if (p->ptype != P_FILENAME && p->ptype != P_STRING) { g_error = ERR_INVALIDPARAMETERTYPE; return; }
    copyOut(buf, p->sval.empty() ? p->sval : join(resultFolder(p), p->sval));
}

EXPORT void pfsGetResultFolderPath(void* node, char* buf) {
    Api a;
    Node* n = asNode(node);
    copyOut(buf, n ? resultFolder(n) : std::string());
}

EXPORT const char* pfsGetProjectResultRoot(void* node) {
    Api a;
    Node* n = asNode(node);
    if (!n) return nullptr;
    return handOut(n, projectRoot(treeOf(n)));
}

EXPORT void pfsSetProjectResultRoot(void* handle, const char* root) {
    Api a;
    Tree* t = asTree(handle);
    if (t) t->resultRoot = root ? root : "";
}

EXPORT void pfsGetCustomResultFolder(void* node, int* useCustom, char* buf) {
    Api a;
    Node* n = asNode(node);
    bool use = false;
    std::string f = n ? customFolder(n, use) : std::string();
    if (useCustom) *useCustom = use;
    copyOut(buf, f);
}

// ==== edits ==================================================================================

EXPORT void* pfseInsertNewSection(void* node, const char* name, int pos) {
    Api a;
    Node* n = asNode(node);
    if (!n) return nullptr;
    if (!isSectionLike(n)) { g_error = ERR_NODE; return nullptr; }
    if (!name || !*name) { g_error = ERR_NAMENODE; return nullptr; }
    Node* s = insertChild(n, N_SECTION, pos);
    if (s) s->name = name;
    return s;
}

EXPORT void* pfseInsertNewKeyword(void* node, const char* name, int pos) {
    Api a;
    Node* n = asNode(node);
    if (!n) return nullptr;
    if (n->kind != N_SECTION) { g_error = ERR_NODE; return nullptr; }
    if (!name || !*name) { g_error = ERR_NAMENODE; return nullptr; }
    Node* k = insertChild(n, N_KEYWORD, pos);
    if (k) k->name = name;
    return k;
}

namespace {
template <class F> void* insertParam(void* node, int pos, F fill) {
    Api a;
    Node* n = asNode(node);
    if (!n) return nullptr;
    if (n->kind != N_KEYWORD) { g_error = ERR_NODE; return nullptr; }
    if (pos < 1 || pos > (int)n->kids.size() + 1) { g_error = ERR_INVALIDINDEX; return nullptr; }
    Node* p = newNode(n, N_PARAM);
    if (int err = fill(p)) { delete p; g_error = err; return nullptr; }
    n->kids.insert(n->kids.begin() + (pos - 1), p);
    return p;
}
}

EXPORT void* pfseInsertNewParameterBool(void* node, int val, int pos) { return insertParam(node, pos, fBool(val)); }
EXPORT void* pfseInsertNewParameterInt(void* node, int val, int pos) { return insertParam(node, pos, fInt(val)); }
EXPORT void* pfseInsertNewParameterDouble(void* node, double val, int pos) { return insertParam(node, pos, fReal(val, false)); }
EXPORT void* pfseInsertNewParameterString(void* node, const char* val, int pos) { return insertParam(node, pos, fText(val, P_STRING)); }
EXPORT void* pfseInsertNewParameterFileName(void* node, const char* val, int pos) { return insertParam(node, pos, fText(val, P_FILENAME)); }
EXPORT void* pfseInsertNewParameterClob(void* node, int pos) { return insertParam(node, pos, [](Node* p) { p->ptype = P_CLOB; return 0; }); }
EXPORT void* pfseInsertNewParameterUndefined(void* node, int pos) { return insertParam(node, pos, [](Node*) { return 0; }); }

namespace {
int deleteChild(void* node, int kind, const char* name, int no, bool sectionParent, int missing) {
    Api a;
    Node* n = asNode(node);
    if (!n) return ERR_HANDLE;
    if (sectionParent ? !isSectionLike(n) : n->kind != N_KEYWORD) return ERR_NODE;
    Node* c = childOf(n, kind, name, no);
    if (!c) return missing;
    removeChild(c);
    return ERR_NONE;
}
}

EXPORT int pfseDeleteParameter(void* node, int no) { return deleteChild(node, N_PARAM, nullptr, no, false, ERR_INVALIDINDEX); }
EXPORT int pfseDeleteSectionByNum(void* node, int no) { return deleteChild(node, N_SECTION, nullptr, no, true, ERR_INVALIDINDEX); }
EXPORT int pfseDeleteSectionByNameNum(void* node, const char* name, int no) { return name ? deleteChild(node, N_SECTION, name, no, true, ERR_SECTION) : ERR_NAMENODE; }
EXPORT int pfseDeleteKeywordByNum(void* node, int no) { return deleteChild(node, N_KEYWORD, nullptr, no, true, ERR_INVALIDINDEX); }
EXPORT int pfseDeleteKeywordByNameNum(void* node, const char* name, int no) { return name ? deleteChild(node, N_KEYWORD, name, no, true, ERR_KEYWORD) : ERR_NAMENODE; }

namespace {
int renameNode(void* node, int kind, const char* name) {
    Api a;
    Node* n = asNode(node);
    if (!n) return ERR_HANDLE;
    if (n->kind != kind) return ERR_NODE;
    if (!name || !*name) return ERR_NAMENODE;
    n->name = name;
    return ERR_NONE;
}

// A parameter keeps its type; an undefined one takes the type of its first value.
template <class F> int modify(void* node, int type, F fill) {
    Api a;
    Node* p = asParam(node);
    if (!p) return g_error;
    if (p->ptype != type && p->ptype != P_UNDEFINED) return ERR_INVALIDPARAMETERTYPE;
    Node tmp(N_PARAM);
    if (int err = fill(&tmp)) return err;
    p->ptype = tmp.ptype; p->ival = tmp.ival; p->dval = tmp.dval; p->single = tmp.single;
    p->bval = tmp.bval; p->sval = tmp.sval;
    return ERR_NONE;
}
}

EXPORT int pfseModifySectionName(void* node, const char* name) { return renameNode(node, N_SECTION, name); }
EXPORT int pfseModifyKeywordName(void* node, const char* name) { return renameNode(node, N_KEYWORD, name); }
EXPORT int pfseModifyParameterBool(void* node, int val) { return modify(node, P_BOOL, fBool(val)); }
EXPORT int pfseModifyParameterInt(void* node, int val) { return modify(node, P_INT, fInt(val)); }
EXPORT int pfseModifyParameterDouble(void* node, double val) { return modify(node, P_REAL, fReal(val, false)); }
EXPORT int pfseModifyParameterString(void* node, const char* val) { return modify(node, P_STRING, fText(val, P_STRING)); }
EXPORT int pfseModifyParameterFileName(void* node, const char* val) { return modify(node, P_FILENAME, fText(val, P_FILENAME)); }

// ==== builder ================================================================================

EXPORT void pfsAddTarget(void* h, const char* name) { addSection(h, name, true); }
EXPORT int pfsAddTargetS(void* h, const char* name) { return addSection(h, name, true); }
EXPORT void pfsAddSection(void* h, const char* name) { addSection(h, name, false); }
EXPORT int pfsAddSectionS(void* h, const char* name) { return addSection(h, name, false); }
EXPORT void pfsEndSection(void* h) { endSection(h); }
EXPORT int pfsEndSectionS(void* h) { return endSection(h); }
EXPORT void pfsAddKeyword(void* h, const char* name) { addKeyword(h, name); }
EXPORT int pfsAddKeywordS(void* h, const char* name) { return addKeyword(h, name); }
EXPORT void pfsAddInt(void* h, int v) { addParam(h, fInt(v)); }
EXPORT int pfsAddIntS(void* h, int v) { return addParam(h, fInt(v)); }
EXPORT void pfsAddFloat(void* h, float v) { addParam(h, fReal(v, true)); }
EXPORT void pfsAddDouble(void* h, double v) { addParam(h, fReal(v, false)); }
EXPORT int pfsAddDoubleS(void* h, double v) { return addParam(h, fReal(v, false)); }
EXPORT void pfsAddBool(void* h, int v) { addParam(h, fBool(v)); }
EXPORT int pfsAddBoolS(void* h, int v) { return addParam(h, fBool(v)); }
EXPORT void pfsAddString(void* h, const char* v) { addParam(h, fText(v, P_STRING)); }
EXPORT int pfsAddStringS(void* h, const char* v) { return addParam(h, fText(v, P_STRING)); }
EXPORT void pfsAddFilename(void* h, const char* v) { addParam(h, fText(v, P_FILENAME)); }
EXPORT int pfsAddFilenameS(void* h, const char* v) { return addParam(h, fText(v, P_FILENAME)); }
EXPORT int pfsAddUndefinedParS(void* h) { return addParam(h, [](Node*) { return 0; }); }
EXPORT void pfsAddClob(void* h) { addParam(h, [](Node* p) { p->ptype = P_CLOB; return 0; }); }
EXPORT int pfsAddClobS(void* h) { return addParam(h, [](Node* p) { p->ptype = P_CLOB; return 0; }); }
EXPORT void pfsAddClobBool(void* h, int v) { addClobItem(h, fBool(v)); }
EXPORT int pfsAddClobBoolS(void* h, int v) { return addClobItem(h, fBool(v)); }
EXPORT void pfsAddClobInt(void* h, int v) { addClobItem(h, fInt(v)); }
EXPORT int pfsAddClobIntS(void* h, int v) { return addClobItem(h, fInt(v)); }
EXPORT void pfsAddClobFloat(void* h, float v) { addClobItem(h, fReal(v, true)); }
EXPORT int pfsAddClobFloatS(void* h, float v) { return addClobItem(h, fReal(v, true)); }
EXPORT void pfsAddClobDouble(void* h, double v) { addClobItem(h, fReal(v, false)); }
EXPORT int pfsAddClobDoubleS(void* h, double v) { return addClobItem(h, fReal(v, false)); }
EXPORT void pfsAddClobString(void* h, const char* v) { addClobItem(h, fText(v, P_STRING)); }
EXPORT int pfsAddClobStringS(void* h, const char* v) { return addClobItem(h, fText(v, P_STRING)); }
EXPORT void pfsAddClobFilename(void* h, const char* v) { addClobItem(h, fText(v, P_FILENAME)); }
EXPORT int pfsAddClobFilenameS(void* h, const char* v) { return addClobItem(h, fText(v, P_FILENAME)); }

// ==== CLOB reading ===========================================================================

EXPORT int pfsGetClobBoolS(void* node, int* val) {
    Node* i = nullptr;
    int err = clobTake(node, {P_BOOL}, i);
    if (val) *val = err ? 0 : i->bval;
    return err;
}
EXPORT int pfsGetClobIntS(void* node, int* val) {
    Node* i = nullptr;
    int err = clobTake(node, {P_INT}, i);
    if (val) *val = err ? 0 : i->ival;
    return err;
}
EXPORT int pfsGetClobDoubleS(void* node, double* val) {
    Node* i = nullptr;
    int err = clobTake(node, {P_REAL, P_INT}, i);
    if (val) *val = err ? 0 : realOf(i);
    return err;
}
EXPORT int pfsGetClobFloatS(void* node, float* val) {
    double d = 0;
    int err = pfsGetClobDoubleS(node, &d);
    if (val) *val = (float)d;
    return err;
}
EXPORT int pfsGetClobStringS(void* node, const char** val) {
    Node* i = nullptr;
    int err = clobTake(node, {P_STRING}, i);
    if (val) *val = err ? nullptr : i->sval.c_str();
    return err;
}
EXPORT int pfsGetClobFilenameS(void* node, const char** val) {
    Node* i = nullptr;
    int err = clobTake(node, {P_FILENAME}, i);
    if (val) *val = err ? nullptr : i->sval.c_str();
    return err;
}
EXPORT int pfsGetClobBool(void* node) { int v = 0; pfsGetClobBoolS(node, &v); return v; }
EXPORT int pfsGetClobInt(void* node) { int v = 0; pfsGetClobIntS(node, &v); return v; }
EXPORT float pfsGetClobFloat(void* node) { float v = 0; pfsGetClobFloatS(node, &v); return v; }
EXPORT double pfsGetClobDouble(void* node) { double v = 0; pfsGetClobDoubleS(node, &v); return v; }
EXPORT const char* pfsGetClobString(void* node) { const char* v = nullptr; pfsGetClobStringS(node, &v); return v; }
EXPORT const char* pfsGetClobFilename(void* node) { const char* v = nullptr; pfsGetClobFilenameS(node, &v); return v; }

// The next item of any type; a zero item at the end.
EXPORT int pfsGetClobItemS(void* node, void** item) {
    Api a;
    if (item) *item = nullptr;
    Node* c = asClob(node);
    if (!c) return g_error = ERR_CLOB;
    if (c->clobPos < c->kids.size() && item) *item = c->kids[c->clobPos++];
    return ERR_NONE;
}
EXPORT void* pfsGetClobItem(void* node) { void* i = nullptr; pfsGetClobItemS(node, &i); return i; }

EXPORT int pfsIsClobEndS(void* node, int* isEnd) {
    Api a;
    Node* c = asClob(node);
    if (!c) return g_error = ERR_CLOB;
    if (isEnd) *isEnd = c->clobPos >= c->kids.size();
    return ERR_NONE;
}

// Moves the read position back to the first item; resetAll also clears the CLOB's error text.
EXPORT int pfsClobResetS(void* node, int resetAll) {
    Api a;
    Node* c = asClob(node);
    if (!c) return g_error = ERR_CLOB;
    c->clobPos = 0;
    if (resetAll) c->clobErr.clear();
    return ERR_NONE;
}

// ==== error texts ============================================================================

EXPORT const char* pfsGetErrorMessageFromErrorCode(int code) {
    switch (code) {
    case ERR_NONE: return "No error";
    case 1000: return "PFS error";
    case ERR_FILE_OPEN: return "Could not open the file";
    case 1002: return "Could not initialise the file";
    case ERR_PARSE: return "Syntax error in the PFS file";
    case 1004: return "Could not initialise the token reader";
    case ERR_HANDLE: return "Invalid handle";
    case ERR_NODE: return "Invalid node for this operation";
    case ERR_NAMENODE: return "Invalid name";
    case ERR_KEYWORD: return "Keyword not found";
    case ERR_SECTION: return "Section not found";
    case ERR_INVALIDINDEX: return "Index out of range";
    case 1011: return "Target not found";
    case ERR_PARAMETER: return "Invalid parameter";
    case 1013: return "Independent node";
    case ERR_INVALIDPARAMETERTYPE: return "Invalid parameter type";
    case ERR_CLOB: return "Invalid CLOB";
    case ERR_PFSDATAADD: return "Could not add PFS data";
    case ERR_CLOBDATAADD: return "Could not add CLOB data";
    case ERR_CLOBDATAGET: return "Could not get CLOB data";
    default: return nullptr;
    }
}

EXPORT const char* pfsGetErrorFromPfsData(void* handle) {
    Lock l;
    Tree* t = live<Tree>(handle, OBJ_TREE);
    if (!t) if (Node* n = live<Node>(handle, OBJ_NODE)) t = treeOf(n);
    return t && !t->dataErr.empty() ? t->dataErr.c_str() : nullptr;
}

EXPORT const char* pfsGetErrorFromPfsClob(void* handle) {
    Lock l;
    if (Tree* t = live<Tree>(handle, OBJ_TREE)) return t->clobErr.empty() ? nullptr : t->clobErr.c_str();
    Node* c = asClob(handle);
    return c && !c->clobErr.empty() ? c->clobErr.c_str() : nullptr;
}

// ==== token reader ===========================================================================

EXPORT int pfstLoadFile(const char* fileName, void** handle) {
    Api a;
    if (handle) *handle = nullptr;
    TokenReader* r = new TokenReader();
    if (!r->lexer.load(fileName)) { delete r; return ERR_FILE_OPEN; }
    if (handle) *handle = r;
    return ERR_NONE;
}

EXPORT void pfstDispose(void** handle) {
    Api a;
    if (!handle) return;
    delete live<TokenReader>(*handle, OBJ_TOKENREADER);
    *handle = nullptr;
}

// The next token number, -1 on a syntax error, -2 on an invalid handle.
EXPORT int pfstNextToken(void* handle) {
    Api a;
    TokenReader* r = live<TokenReader>(handle, OBJ_TOKENREADER);
    if (!r) return -2;
    int k = r->lexer.nextToken(r->tok);
    if (k < 0) return -1;
    if (k == 0) r->tok = Tok();
    return r->tok.type;
}

EXPORT const char* pfstGetTokenString(void* handle) {
    Api a;
    TokenReader* r = live<TokenReader>(handle, OBJ_TOKENREADER);
    if (!r || r->tok.type == TK_EOF || r->tok.type == TK_UNDEFINED) return nullptr;
    return r->tok.text.c_str();
}

EXPORT const char* pfstGetError(void* handle, unsigned* row, unsigned* col) {
    Api a;
    TokenReader* r = live<TokenReader>(handle, OBJ_TOKENREADER);
    if (row) *row = r ? r->lexer.errRow : 0;
    if (col) *col = r ? r->lexer.errCol : 0;
    return r && !r->lexer.error.empty() ? r->lexer.error.c_str() : nullptr;
}
